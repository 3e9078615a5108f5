using System;
using System.Data.SQLite;
using System.IO;

namespace T3Models
{
    /// <summary>
    /// An object that establish the connection with the database(sqlite).
    /// </summary>
    public static class DataConnection
    {
        /// <summary>
        /// One connection and one command are shared by every caller, so each query clears the
        /// parameters of the one before.
        /// </summary>
        private static SQLiteConnection con;
        private static SQLiteCommand comm;

        public static string DataFolder { get; set; }

        static DataConnection()
        {
            //the folder where the app stores
            //its database
            DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "T3", "CalviVel", "data");

            // FailIfMissing=false lets SQLite create an empty database file here if none exists
            // yet.
            string mainDatabasePath = Path.Combine(DataFolder, "maindatabase.db");
            
            //connection to the sqlite database
            ConnectionString = string.Format("Data Source= {0};Pooling=true;FailIfMissing=false",
           mainDatabasePath);
            con = new SQLiteConnection(ConnectionString);
            comm = con.CreateCommand();
        }

        public static SQLiteConnection Connection
        {
            get
            {
                return con;
            }
        }

        public static SQLiteCommand Command
        {
            get { return comm; }
        }

        public static string ConnectionString
        {
            get; private set;
        }

        //get the connection to the database
        public static SQLiteConnection GetConnection()
        {
            return con;
        }

        /// <summary>
        /// Closing only when open lets callers call this after a failed or already-closed query
        /// without an exception.
        /// </summary>
        public static void CloseConnection()
        {
            if (con.State == System.Data.ConnectionState.Open)
            {
                con.Close();
            }
        }

        //get the command of the database
        public static SQLiteCommand GetCommand()
        {
            return comm;
        }

        /// <summary>
        /// The reader must close before the connection, because a connection with an open reader
        /// cannot be closed cleanly.
        /// </summary>
        public static void CloseConnection(SQLiteDataReader reader)
        {
           
            reader.Close();
            CloseConnection();
        }
    }
}
