/*
 * Holds one set of lesson figures (progress, begin and end times, speeds, accuracy, strokes,
 * lesson length and error counts) and implements ILessonStatistics. Each setter stores the value
 * and raises PropertyChanged under the property's name for the bound view. LessonViewModel creates
 * three instances and passes them to its LessonManager as CurrentStats, LessonStats and
 * PreviousLessonStats.
 */
using System;
using T3Models;

namespace T3ViewModels
{
    public class LessonStatistics : VMBase, ILessonStatistics
    {
        private double progress;
        /// <summary>
        /// Begin and end times are kept as strings and shown as given, with no parsing.
        /// </summary>
        private string beginTime;
        private string endTime;
        private double speed;
        private int strokes;
        private double accuracy;
        private double trueAccuracy;
        private int errors;
        private int lessonLength;
        /// <summary>
        /// Starts as "0" without a unit, because only the setter appends " min": an untouched
        /// instance reads "0", while one set to "3" reads "3 min".
        /// </summary>
        private string timeTaken = "0";
        private int totalErrors;
        private double cpm;
        private int correctedErrors;

        /// <summary>
        /// No range is enforced; whatever value is assigned is shown.
        /// </summary>
        public double Progress 
        {
            get { return progress; }
            set 
            { 
                progress = value;
                this.OnPropertyChanged("Progress");
            }
        }

        public string BeginTime 
        {
            get { return beginTime; }
            set 
            { 
                beginTime = value;
                this.OnPropertyChanged("BeginTime");
            }
        }

        public string EndTime 
        {
            get { return endTime; }
            set 
            {
                endTime = value;
                this.OnPropertyChanged("EndTime");
            }
        }
        
        public double Speed
        {
            get { return speed; }
            set 
            { 
                speed = value;
                this.OnPropertyChanged("Speed");
            }
        }

        public int Strokes
        {
            get { return strokes; }
            set 
            { 
                strokes = value;
                this.OnPropertyChanged("Strokes");
            }
        }

        public string ElapsedTime
        {
            get { return timeTaken; }
            set 
            {
                // Copying ElapsedTime from one instance into another through this setter adds the
                // unit a second time, giving "3 min min".
                timeTaken = value + " min";
                this.OnPropertyChanged("ElapsedTime");
            }
        }

        public double Accuracy
        {
            get { return accuracy; }
            set 
            { 
                accuracy = value;
                this.OnPropertyChanged("Accuracy");
            }
        }

        public double TrueAccuracy  
        {
            get { return trueAccuracy; }
            set 
            {
                trueAccuracy = value; 
                this.OnPropertyChanged("TrueAccuracy");
            }
        }


        public double CPMSpeed 
        {
            get { return cpm; }
            set
            { 
                cpm = value;
                this.OnPropertyChanged("CPMSpeed");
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

        public int Errors 
        {
            get { return errors; }
            set 
            {
                errors = value;
                this.OnPropertyChanged("Errors");
            }
        }

        /// <summary>
        /// Stored as given; nothing here ties it to the length of any lesson text.
        /// </summary>
        public int LessonLength
        {
            get { return lessonLength; }
            set 
            {
                lessonLength = value; 
                this.OnPropertyChanged("LessonLength");
            }
        }

        public int CorrectedErrors
        {
            get
            {
                return correctedErrors;
            }
            set
            {
                correctedErrors = value;
                this.OnPropertyChanged("CorrectedErrors");
            } 
        }
    }
}
