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
            // Seconds take two digits, so 65 seconds give 1.05.
            return Convert.ToDouble(mins + "." + secs.ToString("00"), System.Globalization.CultureInfo.InvariantCulture);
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
        /// The newer date.
        /// </param>
        /// <param name="date2">
        /// the older date.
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
            // One year is taken off when date1's day and month come before date2's in the year.
            // Example: 1/5/2020 against 1/2/2010 gives 10, and 1/2/2020 against 2/2/2010 gives 9.
            int monthDiff = Convert.ToInt32(dArr1[1]) - Convert.ToInt32(dArr2[1]);
            if (monthDiff < 0 || (monthDiff == 0 && Convert.ToInt32(dArr1[0]) < Convert.ToInt32(dArr2[0])))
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
