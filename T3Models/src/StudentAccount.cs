using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.IO;
using System.Security.Cryptography;

namespace T3Models
{
    /// <summary>
    /// Represents an Account for the Student.
    /// </summary>
    public class StudentAccount
    {
        private Student student;


        /// <summary>
        /// Initailzies an instance based on the given student
        /// </summary>
        /// <param name="student">
        /// The student object.
        /// </param>
        public StudentAccount(Student student)
        {
            this.student = student;
        }


        /// <summary>
        /// Creates a new StudentAccount
        /// </summary>
        /// <param name="student">
        /// The student
        /// </param>
        public static void Create(Student student)
        {
            StudentAccount std = new StudentAccount(student);
            std.Create();
        }


        /// <summary>
        /// Deletes the given student account.
        /// </summary>
        /// <param name="std">
        /// The student
        /// </param>
        public static void Delete(Student std)
        {
            StudentAccount studAcc = new StudentAccount(std);
            studAcc.Delete();
        }


        /// <summary>
        /// Deletes the current students account.
        /// </summary>
        public void Delete()
        {
            DataConnection.Connection.Open();
            // The row delete and the three drop statements run as one batch in a single call. If
            // one table is missing, execution stops at that statement, and the connection is
            // closed all the same.
            try
            {
                DataConnection.Command.CommandText = "delete from students where username == @username; "
                    + "drop table " + QuoteTable("Lessons") + "; "
                    +"drop table " + QuoteTable("History") + "; "
                    +"drop table " + QuoteTable("Practice") + ";";
                DataConnection.Command.Parameters.Clear();
                DataConnection.Command.Parameters.AddWithValue("@username", student.Username);
                DataConnection.Command.ExecuteNonQuery();
            }
            finally
            {
                DataConnection.CloseConnection();
            }

            string[] files = Directory.GetFiles(DataConnection.DataFolder);
            // Per-student files are named username plus one of these suffixes plus ".dat".
            // Settings and stdPC match the names written by Options and StudentPerfomanceCounter.
            string[] suffixes = new string[] { "Navigator", "PNav", "Settings", "stdPC", "stdLP"};
            string userName = student.Username;
            for (int i = 0; i < suffixes.Length; i++)
            {
                string path = Path.Combine(DataConnection.DataFolder,
                   userName + suffixes[i] + ".dat");
                // Files that were never written are skipped, so an account that has no saved data
                // still deletes cleanly.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }


        /// <summary>
        /// Saves a salted hash of the student password, and updates his lock status to be true.
        /// </summary>
        /// <param name="password">
        /// The password, plain text.
        /// </param>
        public void Lock(string password)
        {
            DataConnection.Connection.Open();
            // Both updates share the @username parameter and run in one batch.
            DataConnection.Command.CommandText = "update students set password = @password where username =@username; " +
                "update students set isLocked = 1 where username =@username;";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@username", student.Username);
            DataConnection.Command.Parameters.AddWithValue("@password", HashPassword(password));
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.CloseConnection();
        }


        /// <summary>
        /// Saves a student password, and updates his lock status to be false.
        /// </summary>
        public void Unlock()
        {
            DataConnection.Connection.Open();
            // The password is cleared to an empty string, not set to null.
            DataConnection.Command.CommandText = "update students set password = '' where username == @username; " +
                "update students set isLocked = 0 where username == @username;";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@username", student.Username);
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.CloseConnection();
        }


        /// <summary>
        /// Creates a new StudentAccount and saves it to the database.
        /// </summary>
        public void Create()
        {
            CreateNewUser();
            CreateHistoryTable();
            CreateUserDefinedLessonsTable();
            CreateUserDefinedPracticeTable();
            PopulateUserDefLessonsWithDefault();
        }


        /// <summary>
        /// The password hash's rounds and length in bytes; hashing and checking must agree on them.
        /// </summary>
        private const int HashIterations = 10000, HashLength = 32;


        /// <summary>
        /// Hashes a password with a new random salt. The salt and the hash are stored together as
        /// "salt:hash" in base 64, so the password itself is never stored.
        /// </summary>
        private static string HashPassword(string password)
        {
            using (var hash = new Rfc2898DeriveBytes(password, 16, HashIterations))
            {
                return Convert.ToBase64String(hash.Salt) + ":" + Convert.ToBase64String(hash.GetBytes(HashLength));
            }
        }


        /// <summary>
        /// Checks a typed password against the one the student locked the account with. A password
        /// stored before passwords were hashed is compared as it is.
        /// </summary>
        public static bool CheckPassword(Student student, string password)
        {
            string[] parts = student.Password.Split(':');
            if (parts.Length != 2)
                return student.Password == password;
            using (var hash = new Rfc2898DeriveBytes(password, Convert.FromBase64String(parts[0]), HashIterations))
            {
                return Convert.ToBase64String(hash.GetBytes(HashLength)) == parts[1];
            }
        }


        /// <summary>
        /// Gets the quoted name of one of the student's own tables.
        /// </summary>
        private string QuoteTable(string suffix)
        {
            return "\"" + (student.Username + suffix).Replace("\"", "\"\"") + "\"";
        }


        /// <summary>
        /// Copies every defaultLessons row into the student's Lessons table. All rows are read into
        /// memory first, because the reader must be closed before the same command can run the
        /// inserts.
        /// </summary>
        private void PopulateUserDefLessonsWithDefault()
        {
            List<Lesson> lessons = new List<Lesson>();
            DataConnection.Command.CommandText = "select * from defaultLessons";
            DataConnection.Connection.Open();
            SQLiteDataReader read = DataConnection.Command.ExecuteReader();
            if (read.HasRows)
            {
                while (read.Read())
                {
                    lessons.Add(new Lesson()
                    {
                        Name = read["name"].ToString(),
                        LessonText = read["lesson"].ToString()
                    });
                }
            }
            read.Close();

            foreach (Lesson l in lessons)
            {
                DataConnection.Command.CommandText = "insert into " + QuoteTable("Lessons")
                    + " (name, lesson) values(@name, @lesson)";
                // Each loop pass binds its own @name and @lesson on the shared command.
                DataConnection.Command.Parameters.Clear();
                DataConnection.Command.Parameters.AddWithValue("@name", l.Name);
                DataConnection.Command.Parameters.AddWithValue("@lesson", l.LessonText);
                DataConnection.Command.ExecuteNonQuery();
            }
            DataConnection.CloseConnection();
        }

        private void CreateUserDefinedPracticeTable()
        {
            DataConnection.Command.CommandText = "create table " + QuoteTable("Practice")
                + " ( " +
               "Id integer primary key, " +
               "Name text not null, "+
               "Title text, " +
               " Text text not null);";
            DataConnection.Connection.Open();
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.Connection.Close();
        }

        private void CreateUserDefinedLessonsTable()
        {
            DataConnection.Command.CommandText = "create table " + QuoteTable("Lessons")
                + " ( " +
               "Id integer primary key, " +
              " Name text not null, " +
              " Title text, " +
              " Lesson text not null);";
            DataConnection.Connection.Open();
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.Connection.Close();
        }

        private void CreateHistoryTable()
        {
            DataConnection.Command.CommandText = "create table " + QuoteTable("History")
                + " ( " +
                "Id integer primary key, " +
                "Date text not null, " +
                "AverageAccuracy real not null, " +
                "AverageTrueAccuracy real not null, " +
                "AverageSpeed real not null, " +
                "TotalTime text,SessionsCount real);";
            DataConnection.Connection.Open();
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.Connection.Close();
        }

        private void CreateNewUser()
        {
            DataConnection.Connection.Open();
            DataConnection.Command.CommandText = "insert into students (name, username, gender, dob, stage, creationdate, islocked, " +
                "password) values(@name, @username, @gender, @dob, @stage, @creationdate, @islocked, @password);";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@name", student.Name);
            DataConnection.Command.Parameters.AddWithValue("@username", student.Username);
            DataConnection.Command.Parameters.AddWithValue("@gender", student.Gender);
            DataConnection.Command.Parameters.AddWithValue("@dob", student.DOB);
            DataConnection.Command.Parameters.AddWithValue("@stage", student.Stage);
            DataConnection.Command.Parameters.AddWithValue("@creationdate", student.CreationDate);
            // The bool is bound as a parameter; GetStudents and MakeStudent expect it to come back
            // as the text "1" when locked.
            DataConnection.Command.Parameters.AddWithValue("@islocked", student.IsLocked);
            DataConnection.Command.Parameters.AddWithValue("@password", student.Password);
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.Connection.Close();
        }

    }
}
