namespace T3Models{
 	/// <summary>
 	/// This interface represents the required methods needed to any object that 
 	/// Appends history and summary statistics of a lesson.
 	/// </summary>
 	public interface IAverageStatistics
 	{
		double AverageAccuracy { get; set; }

        /// <summary>
        /// Gets or Sets the true Accuracy (acc without uncsecond coreeced errors.) of the student
        /// In a lesson.
        /// </summary>
        double AverageTrueAccuracy { get; set; }

        /// <summary>
        /// Gets or sets the average speed of the student 
        /// in a lesson
        /// </summary>
		double AverageSpeed { get; set; }

        /// <summary>
        /// Gets or Sets the number of characters per minute speed of the object.
        /// </summary>
 		double AverageCPMSpeed { get; set; }



        /// <summary>
        /// Gets or Sets the total number of strokes that a student made
        /// </summary>
		int TotalStrokes { get; set; }


        /// <summary>
        ///  Gets or Sets the total number of added errors
        /// </summary>
		int TotalErrors { get; set; }

        /// <summary>
        /// Gets or Sets the total of number of uncorrected and added errors.
        /// </summary>
        int TotalUncorrectedErrors { get; set; }

        /// <summary>
        ///  Gets or Sets the total elapsed time in a string.
        /// </summary>
		string TotalElapsedTime { get; set; }
 	}
}
