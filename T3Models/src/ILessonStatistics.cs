using System;

namespace T3Models
{
    /// <summary>
    /// This interface represnts the required elements
    /// an object needs for it to be considered a 
    /// lesson statistics class.
    /// </summary>
    public interface ILessonStatistics
    {
        /// <summary>
        /// Gets or Sets the accuracy of the class.
        /// </summary>
        double Accuracy { get; set; }
        
        
        /// <summary>
        /// Gets or Sets the accuracy without the un-second corrected errors
        /// of the class.
        /// </summary>
        double TrueAccuracy { get; set; }



        /// <summary>
        /// Gets or Sets the speed of the class.
        /// </summary>
        double Speed { get; set; }


        /// <summary>
        /// Gets or Sets the characters per minute (immediatelly after the lesson ends) of the class.
        /// </summary>

        double CPMSpeed { get; set; }


        /// <summary>
        /// Gets or Sets the elapsed progress of the lesson.
        /// </summary>
        double Progress { get; set; }


        /// <summary>
        /// Gets or Sets the number of (all) errors of the class.
        /// </summary>
        int Errors { get; set; }


        /// <summary>
        ///  Gets or Sets the number of keystrokes of the class.
        /// </summary>
        int Strokes { get; set; }


        /// <summary>
        /// Gets or Sets the BeginTime timestamp of the class.
        /// </summary>
        string BeginTime { get; set; }


        /// <summary>
        /// Gets or Sets the EndTime of the class.
        /// </summary>
        string EndTime { get; set; }


        /// <summary>
        /// Gets or Sets the elapsed time at the end of the class.
        /// </summary>
        string ElapsedTime { get; set; }


        /// <summary>
        /// Gets or Sets the total of added and uncorrected errors of the class.
        /// </summary>
        int TotalErrors { get; set; }


        /// <summary>
        /// Gets or Sets the total corrected errors of the class.
        /// </summary>
        int CorrectedErrors { get; set; }


        /// <summary>
        /// Gets or Sets the lessonLength.
        /// </summary>
        int LessonLength { get; set; }
    }
}
