using System;


namespace T3Models
{
    /// <summary>
    /// Represents a Date in the format dd/mm/yyyy
    /// </summary>
    public static class TDateConvetor
    {
        /// <summary>
        /// Converts the the given DateTine into a TDate object.
        /// </summary>
        /// <param name="dt">
        /// The datetime
        /// </param>
        /// <returns>
        /// A tdate
        /// </returns>
        public static TDate ConvertToTDate(this DateTime dt)
        {
            // Parts are not zero padded, so 5 March 2024 gives 5/3/2024.
            return new TDate(dt.Day + "", dt.Month + "", dt.Year + "");
        }

        public static double ConvertToMinutes(double seconds)
        {
            int mins = (int)seconds / 60;
            int secs = (int)seconds % 60;
            return Convert.ToDouble(mins + "." + secs);
        }
    }
    public class TDate
    {
        private string day;
        private string month;
        private string year;


        /// <summary>
        /// Initializes an empty instance of Date.
        /// </summary>
        public TDate()
        {

        }


        /// <summary>
        /// Returns the difference in years of the two dates given.
        /// </summary>
        /// <param name="date1">
        /// The older date.
        /// </param>
        /// <param name="date2">
        /// the newer date.
        /// </param>
        /// <returns>
        ///  An int of the number of years difference. 0 if it doent exceed the year.
        /// </returns>
        public static int YearDifference(string date1, string date2)
        {
            // Both dates must be in d/m/yyyy form with at least three parts, or indexing or
            // parsing throws. The result is date1's year minus date2's year.
            string[] dArr1 = date1.Split('/');
            string[] dArr2 = date2.Split('/');
            int yrDiff = (Convert.ToInt32(dArr1[2]) - Convert.ToInt32(dArr2[2]));
            // One year is taken off only when date1's month exceeds date2's by more than one; days
            // are ignored. Example: 1/5/2020 against 1/2/2010 gives 10 - 1 = 9.
            if ((Convert.ToInt32(dArr1[1]) - Convert.ToInt32(dArr2[1])) > 1)
                --yrDiff;

            return yrDiff;
        }


        /// <summary>
        /// Returns a TDate initailized to todays date.
        /// </summary>
        /// <returns>
        /// The present date
        /// </returns>
        public static TDate GetPresentDate()
        {
            // DateTime.Now is read three times, so a call exactly at midnight can mix two
            // different days.
            return new TDate()
            {
                Day = DateTime.Now.Day + "",
                Month =  DateTime.Now.Month+"",
                Year = DateTime.Now.Year+""
            };
        }



        /// <summary>
        /// Initazilze a Date based on a day,month and year
        /// </summary>
        /// <param name="day">
        /// The day
        /// </param>
        /// <param name="month">
        /// The month
        /// </param>
        /// <param name="year">
        /// The year
        /// </param>
        public TDate(string day, string month, string year)
        {
            this.day = day;
            this.month = month;
            this.year = year;
        }


        /// <summary>
        /// Gets the dd/mm/yyyy representation for this Date object.
        /// </summary>
        public string DateString { get { return day + "/" + month + "/" + year; } }


        /// <summary>
        /// Gets or sets the day of the date object.
        /// </summary>
        public string Day
        {
            get { return day; }
            set { day = value; }
        }


        /// <summary>
        /// Gets or Sets the month of the date object.
        /// </summary>

        public string Month
        {
            get { return month; }
            set { month = value; }
        }


        /// <summary>
        /// Gets or sets the year of the date object
        /// </summary>

        public string Year
        {
            get { return year; }
            set { year = value; }
        }
    }
}
