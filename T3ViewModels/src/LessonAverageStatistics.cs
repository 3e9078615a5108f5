/*
 * Holds the running averages and totals of a typing session for display, and implements
 * IAverageStatistics so the lesson runner can be given it. Each setter stores its value and raises
 * PropertyChanged with the property's name, so the bound view refreshes on every assignment.
 * LessonViewModel creates one with zeroed numbers and assigns it to the LessonManager's
 * AverageStatistics.
 */
using T3Models;

namespace T3ViewModels
{
    public class LessonAverageStatistics : VMBase, IAverageStatistics
    {
        private double avAccuracy;
        private double avSpeed;
        private double avTrueAccuracy;
        private int totalErrors;
        private int totalStrokes;
        private int totalUncorrectedErrors;
        /// <summary>
        /// Null until TotalElapsedTime is first set; the initializer in LessonViewModel doesn't set
        /// it.
        /// </summary>
        private string totaltime;
        /// <summary>
        /// Backs AverageCPMSpeed; AverageSpeed uses avSpeed.
        /// </summary>
        private double cpm;
        private string startTime;

        public double AverageAccuracy 
        {
            get { return avAccuracy; }
            set 
            { 
                avAccuracy = value;
                this.OnPropertyChanged("AverageAccuracy");
            }
        }

        public double AverageCPMSpeed 
        {
            get { return cpm; }
            set 
            { 
                cpm = value;
                this.OnPropertyChanged("AverageCPMSpeed");
            }
        }
        
        public double AverageSpeed 
        {
            get { return avSpeed; }
            set 
            { 
                avSpeed = value;
                this.OnPropertyChanged("AverageSpeed");
            }
        }

        public double AverageTrueAccuracy 
        {
            get { return avTrueAccuracy; }
            set 
            { 
                avTrueAccuracy = value;
                this.OnPropertyChanged("AverageTrueAccuracy");
            }
        }

        public int TotalErrors 
        {
            get { return totalErrors; }
            set 
            { 
                totalErrors = value;
                this.OnPropertyChanged("TotalErrors");
            }
        }

        public int TotalStrokes 
        {
            get { return totalStrokes; }
            set 
            { 
                totalStrokes = value;
                this.OnPropertyChanged("TotalStrokes");
            }
        }

        public string TotalElapsedTime 
        {
            get { return totaltime; }
            set 
            { 
                // The unit is appended on the way in, so the getter doesn't return what was set:
                // setting "12" reads back "12 min", and setting the read value back would give "12
                // min min".
                totaltime = value + " min"; 
                this.OnPropertyChanged("TotalElapsedTime");
            }
        }

        public string StartingTime 
        {
            get { return startTime; }
            set 
            { 
                // Stored as given, with no parsing or formatting.
                startTime = value;
                this.OnPropertyChanged("StartingTime");
            }
        }

        public int TotalUncorrectedErrors
        {
            get
            {
                return totalUncorrectedErrors;
            }
            set
            {
                totalUncorrectedErrors = value;
                this.OnPropertyChanged("TotalUncorrectedErrors");
            }
            
        }
    }
}
