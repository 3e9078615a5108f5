using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace T3Models
{
    /// <summary>
    /// This object represents a Lesson 
    /// </summary>
    [Serializable]
    public class Lesson
    {

        /// <summary>
        /// the id of the lesson
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// the name of the lesson
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// the lesson text
        /// </summary>
        public string LessonText { get; set; }
        /// <summary>
        /// used to distinguishe which lesson is bigger.
        /// the lesson with the higher stage is more complex than the ones with lower stages
        /// </summary>
        public int Stage { get; set; }
        //notes path 
        public string NotesPath { get; set; }

        //quotes a table name so that it is read as a single identifier
        private static string QuoteTableName(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// deletes a lesson from the database
        /// </summary>
        /// <param name="lessonName"></param>
        public static void DeleteLesson(string lessonName)
        {
            // The table name uses lowercase "lessons"; SQLite matches identifiers without case, so
            // this is the same table as "Lessons".
            DataConnection.Command.CommandText = "delete from " + QuoteTableName(Student.CurrentStudent.Username + "lessons") + " where name = @name";
            // Every row with this name is deleted, since names are matched, not ids.
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@name", lessonName);
            DataConnection.Connection.Open();
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.Connection.Close();
        }

        /// <summary>
        /// creates a lesson in the database
        /// </summary>
        /// <param name="lessonName">the lesson name</param>
        /// <param name="lessonText">the lesson text</param>

        public static void CreateLesson(string lessonName, string lessonText)
        {
            DataConnection.Connection.Open();

            // Only name and text are set; id and stage rely on the table's defaults. A failed
            // insert still closes the connection.
            try
            {
                DataConnection.Command.CommandText = "insert  into " + QuoteTableName(Student.CurrentStudent.Username + "Lessons") + " (name, lesson) values(@name, @lesson);";

                DataConnection.Command.Parameters.Clear();
                DataConnection.Command.Parameters.AddWithValue("@name", lessonName);
                DataConnection.Command.Parameters.AddWithValue("@lesson", lessonText);

                DataConnection.Command.ExecuteNonQuery();
            }
            finally
            {
                DataConnection.Connection.Close();
            }
        }

        /// <summary>
        /// checks if a lesson exists
        /// </summary>
        /// <param name="lessonName">the lesson name</param>
        /// <returns></returns>
        public static bool LessonExists(string lessonName)
        {
            // This queries the shared "lessons" table, not the current student's table.
            DataConnection.Command.CommandText = "select name from lessons where name = @name";

            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@name", lessonName);
            DataConnection.Connection.Open();
            var reader = DataConnection.Command.ExecuteReader();
            if (reader.HasRows)
            {
                reader.Close();
                DataConnection.Connection.Close();
                return true;
            }
            else
            {
                reader.Close();
                DataConnection.Connection.Close();
                return false;
            }            
        }

        /// <summary>
        /// gets a list of lesson from the database
        /// </summary>
        /// <param name="TutorUserName">the tutor which created the lessons</param>
        /// <returns></returns>
        public static List<Lesson> GetLessons(string TutorUserName = "")
        {
            List<Lesson> retVal = new List<Lesson>();
            DataConnection.Connection.Open();
            DataConnection.Command.CommandText = "select * from " + QuoteTableName(TutorUserName + "Lessons");

            var reader = DataConnection.Command.ExecuteReader();
            while (reader.Read())
            {
                var lesson = new Lesson()
                {
                    Name = reader["Name"].ToString(),
                    LessonText = reader["lesson"].ToString(),
                    Stage = Convert.ToInt32(reader["stage"]),
                    Id = Convert.ToInt32(reader["id"])
                };
                retVal.Add(lesson);
            }
            DataConnection.CloseConnection(reader);
            return retVal;
        }

        /// <summary>
        /// gets lessons specific to a student
        /// </summary>
        /// <returns></returns>
        public static List<Lesson> GetStudentLessons()
        {
            var retVal = new List<Lesson>();
            DataConnection.Connection.Open();
            DataConnection.Command.CommandText = "select * from " + QuoteTableName(Student.CurrentStudent.Username + "Lessons");
            var reader = DataConnection.Command.ExecuteReader();
            while (reader.Read())
            {
                // Stage is not read, so student lessons keep the default stage 0.
                var lesson = new Lesson();
                lesson.Name = reader["Name"].ToString();
                lesson.LessonText = reader["lesson"].ToString();
                lesson.Id = Convert.ToInt32(reader["id"]);
                retVal.Add(lesson);
            }
            DataConnection.CloseConnection(reader);
            return retVal;
        }

        /// <summary>
        /// changes the details of a lesson in the database
        /// </summary>
        /// <param name="lessonName">the lesson name</param>
        /// <param name="lessonText">the lesson text</param>
        public static void EditLesson(string lessonName, string lessonText)
        {
            // Every lesson with this name gets the new text.
            DataConnection.Command.CommandText = "update " + QuoteTableName(Student.CurrentStudent.Username + "Lessons") + " set lesson = @lessontext where name = @lessonName;";

            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@lessontext", lessonText);
            DataConnection.Command.Parameters.AddWithValue("@lessonName", lessonName);
            DataConnection.Connection.Open();
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.Connection.Close();

        }

        /// <summary>
        /// checks if a user's lesson exists
        /// </summary>
        /// <param name="lessonName">the lesson's name</param>
        /// <returns></returns>
        public static bool StudentLessonExists(string lessonName)
        {
            DataConnection.Command.CommandText = "select name from " + QuoteTableName(Student.CurrentStudent.Username + "lessons") + " where name = @name";

            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@name", lessonName);
            DataConnection.Connection.Open();
            var reader = DataConnection.Command.ExecuteReader();
            if (reader.HasRows)
            {
                reader.Close();
                DataConnection.Connection.Close();
                return true;
            }
            else
            {
                reader.Close();
                DataConnection.Connection.Close();
                return false;
            }
        }
    }
}
