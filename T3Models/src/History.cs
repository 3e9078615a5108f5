using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace T3Models
{
    /// <summary>
    /// Holds data related to history subsystem
    /// </summary>
    public class History
    {
        /// <summary>
        /// the name of the lesson taken
        /// </summary>
        public static string LessonName { get; set; }
        /// <summary>
        /// speed of the tutor in wpm
        /// </summary>
        public static double Speed { get; set; }
        /// <summary>
        /// accuracy of the tutor
        /// </summary>
        public static double Accuracy { get; set; }

        /// <summary>
        /// true accuracy computation of tutor
        /// </summary>
        public static double TrueAccuracy { get; set; }
        
        //elapsed time
        public static string ElapsedTime { get; set; }

        /// <summary>
        /// total number of errors encountered during lesson
        /// </summary>
        public static int TotalErrors { get; set; }

        /// <summary>
        /// The averages hold this session's meter values until LogHistory merges them with the
        /// stored day row.
        /// </summary>
        static double averageSpeed;
        public static double AverageSpeed
        {
            get { return History.averageSpeed; }
            set { History.averageSpeed = value; }
        }

        static double averageAccuracy;
        public static double AverageAccuracy
        {
            get { return History.averageAccuracy; }
            set { History.averageAccuracy = value; }
        }

        static double averageTrueAccuracy;
        public static double AverageTrueAccuracy
        {
            get { return History.averageTrueAccuracy; }
            set { History.averageTrueAccuracy = value; }
        }

        static double totalTimeInMins;
        public static double TotalTimeInMins
        {
            get { return History.totalTimeInMins; }
            set { History.totalTimeInMins = value; }
        }

        //notifies the view model of the change
        public static event Action<string> OnPropertyChanged;
        private static void PropertyChanged(string s)
        {
            if (OnPropertyChanged != null)
            {
                OnPropertyChanged(s);
            }
        }

        static List<List<string>> currentSessionHistory;
        /// <summary>
        /// a tabular list containing history records of current lesson
        /// </summary>
        public static List<List<string>> CurrentSessionHistory
        {
            get { return History.currentSessionHistory; }
            // Setting the list raises the change event, so callers must assign a new list rather
            // than edit this one in place.
            set { History.currentSessionHistory = value; PropertyChanged("CurrentHistoryItems"); }
        }

        static History()
        {
            CurrentSessionHistory = new List<List<string>>();
        }

        /// <summary>
        /// speed of the tutor in cpm
        /// </summary>
        public static float CPMSpeed { get; set; }

        //quotes a table name so that it is read as a single identifier
        private static string QuoteTableName(string name)
        {
            // Doubling inner quotes keeps a username with a quote inside one identifier; the
            // username still chooses which table is read.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Fetches student history from database
        /// </summary>
        /// <returns></returns>
        public static List<List<string>> QueryHistory()
        {
            DataConnection.Connection.Open();
            // Each student has a table named username plus "History"; the table must exist or the
            // query throws, and the connection is closed all the same.
            try
            {
                DataConnection.Command.CommandText = "select * from " + QuoteTableName(Student.CurrentStudent.Username + "History");
                var reader = DataConnection.Command.ExecuteReader();

                var retval = new List<List<string>>();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        var item = new List<string>() { 
                        reader["Date"].ToString(),
                        reader["AverageSpeed"].ToString(),
                        reader["AverageAccuracy"].ToString(),
                        reader["AverageTrueAccuracy"].ToString(),
                        reader["totalTime"].ToString()
                    };
                        retval.Add(item);
                    }
                }
                DataConnection.CloseConnection(reader);
                return retval;
            }
            finally
            {
                DataConnection.CloseConnection();
            }
        }

        /// <summary>
        /// updates current history
        /// </summary>
        public static void UpdateCurrentHistory()
        {

            // Copying into a new list and assigning it lets the setter raise the change
            // notification.
            List<List<string>> newList = new List<List<string>>();
            foreach (var x in CurrentSessionHistory)
            {
                newList.Add(x);
            }

            // ElapsedTime must be set first; a null value throws here.
            List<string> item = new List<string>() { 
                LessonName,
                Math.Round(Speed,2).ToString(),
                Math.Round(CPMSpeed, 2).ToString(),
                Math.Round(Accuracy, 2).ToString(),
                Math.Round(TrueAccuracy, 2).ToString(),
                ElapsedTime.ToString(),
                TotalErrors.ToString()
                };
            // Newest entry goes first, so the list reads most recent on top.
            newList.Insert(0, item);

            CurrentSessionHistory = newList;
        }

        /// <summary>
        /// logs history into database.When the tutor finishes a lesson,it calls this method to
        /// log the details of a lesson into the database for later review
        /// </summary>
        public static void LogHistory()
        {
            // A zero average speed means no lesson was typed, so nothing is logged.
            if (History.averageSpeed == 0)
            {
                return;
            }
            var thedate = TDate.GetPresentDate().DateString;
            var historyTable = QuoteTableName(Student.CurrentStudent.Username + "History");
            
            //fetch data from the database if present
            DataConnection.Command.CommandText = "select * from " + historyTable + " where date == @date;";
            // The command is shared, so the parameters of earlier queries are cleared first.
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@date", thedate);
            DataConnection.Connection.Open();
            // The connection is closed even when a read or the update throws.
            try
            {
                var reader = DataConnection.Command.ExecuteReader();
                int sessions = 1;
                if (reader.HasRows)
                {
                    reader.Read();
                    // sessions counts the stored sessions plus this one, e.g. 3 stored gives 4.
                    sessions += Convert.ToInt32(reader["sessionsCount"]);
                    //take the average of the new averages with the older
                    //values present in the database, each stored session weighing as much as
                    //this one
                    History.averageSpeed = (History.averageSpeed + (double)reader["averageSpeed"] * (sessions - 1)) / sessions;
                    History.averageAccuracy = (History.averageAccuracy + (double)reader["averageAccuracy"] * (sessions - 1)) / sessions;
                    History.averageTrueAccuracy = (History.averageTrueAccuracy + (double)reader["averageTrueAccuracy"] * (sessions - 1)) / sessions;
                    // Total time adds up, unlike the averages.
                    History.totalTimeInMins += Convert.ToDouble(reader["totaltime"]);
                    // The reader must close before the same command runs the update.
                    reader.Close();

                    // Five statements run in one call, each keyed by the date row.
                    DataConnection.Command.CommandText = "update " + historyTable + " set averageSpeed = @avSpeed where date = @date; update " +
                        historyTable + " set averageAccuracy = @avAccuracy where date = @date;" +
                        "update " + historyTable + " set averageTrueAccuracy = @avTrueAccuracy where date = @date;" +
                        "update " + historyTable + " set totaltime = @totaltime where date = @date;" +
                        "update " + historyTable + " set sessionsCount = @sessions where date = @date;";
                }
                else
                {                
                    //other wise log a new record in the database
                    reader.Close();
                    DataConnection.Command.CommandText = "insert into " + historyTable + " (date,averagespeed,averageaccuracy,averagetrueaccuracy,totaltime,sessionsCount) values(" +
                            "@date, @avSpeed, @avAccuracy,@avTrueAccuracy, @totaltime,@sessions);";
                }
                
                DataConnection.Command.Parameters.Clear();
                DataConnection.Command.Parameters.AddWithValue("@date", thedate);
                DataConnection.Command.Parameters.AddWithValue("@avSpeed", Math.Round(History.averageSpeed, 2));
                DataConnection.Command.Parameters.AddWithValue("@avAccuracy", Math.Round(History.averageAccuracy, 2));
                DataConnection.Command.Parameters.AddWithValue("@avTrueAccuracy", Math.Round(History.averageTrueAccuracy, 2));
                // Total time is stored unrounded, unlike the averages.
                DataConnection.Command.Parameters.AddWithValue("@totaltime", History.totalTimeInMins);
                DataConnection.Command.Parameters.AddWithValue("@sessions", sessions);
                
                DataConnection.Command.ExecuteNonQuery();
            }
            finally
            {
                DataConnection.CloseConnection();
            }
        }
    }
}
