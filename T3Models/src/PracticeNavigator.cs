/*
 * Supplies practice texts for typing. Practice writes and removes named texts in a per-student
 * table. PracticeNavigator is one shared instance, built in the static constructor from a
 * per-student file through DataContractSerializer or created fresh, and handed out by
 * GetNavigator. In Machine mode each step draws a random row from one of three category tables; in
 * UD mode it walks the student's practice names in a ring. All navigation methods write into one
 * reused Lesson object and return it, so callers holding it see later changes.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace T3Models
{
    public class Practice
    {
        /// <summary>
        /// Removes every row with that name from the current student's practice table. The table
        /// name is quoted so any username forms a single identifier.
        /// </summary>
        public static void DeleteLesson(string lessonName)
        {
            string table = SqlIdentifier.Quote(Student.CurrentStudent.Username + "practice");
            DataConnection.Command.CommandText = $"delete from {table} where name = @name";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@name", lessonName);
            DataConnection.Connection.Open();
            DataConnection.Command.ExecuteNonQuery();
            DataConnection.Connection.Close();
        }

        /// <summary>
        /// The connection opens before the try, so the finally block closes it even when the insert
        /// throws.
        /// </summary>
        public static void CreateLesson(string lessonName, string lessonText)
        {
            DataConnection.Connection.Open();
            // A failed insert still closes the connection.
            try
            {
                string table = SqlIdentifier.Quote(Student.CurrentStudent.Username + "Practice");
                DataConnection.Command.CommandText = $"insert  into {table} (name, text) values(@name, @lesson);";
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
    }
    [Serializable]
    public class PracticeNavigator
    {
        /// <summary>
        /// Static, so one handler list serves every navigator, including one that is replaced or
        /// reloaded.
        /// </summary>
        public static Action OnLessonNamesChanged { get; set; }

        public List<string> StudentLessonNames
        {
            get
            {
                return studentLessonNames;
            }

            set
            {
                studentLessonNames = value;
                if (OnLessonNamesChanged != null)
                {
                    OnLessonNamesChanged();
                }
            }
        }

        public static void RaiseLessonNamesChangedEvent()
        {
            if (OnLessonNamesChanged != null)
            {
                OnLessonNamesChanged();
            }
        }

        public enum PracticeMode
        {
            Machine,
            UD,
        }
        public PracticeMode Mode { get; set; }
        /// <summary>
        /// Looks the name up in the cached list. A name not in it gives -1, so the next forward
        /// step lands on the first practice and a backward step on the last.
        /// </summary>
        public string CurrentStudentLessonName
        {
            get { return currentStdLessonName; }
            set
            {
                currentStdLessonName = value;
                currentStdLessonNumber = studentLessonNames.IndexOf(value);
            }
        }

        private static string serPath;
        int currentStdLessonNumber;
        private static PracticeNavigator navigator;
        private int randomInt;
        private Random random = new Random();
        private List<string> studentLessonNames;
        private string currentStdLessonName;
        private Lesson currentLesson = new Lesson();
        static PracticeNavigator()
        {
            // Built from the username, so each student keeps a separate saved navigator;
            // Student.CurrentStudent must be set before this type is first used.
            serPath = Path.Combine(DataConnection.DataFolder, Student.CurrentStudent.Username + "PNav.dat");
            navigator = new PracticeNavigator();

            // Load returns false when the file is missing or cannot be read back, and a fresh
            // instance then stands.
            if (!Load())
            {
                navigator = new PracticeNavigator();
            }
        }

        /// <summary>
        /// Reads the practice names once; later additions show only after StudentLessonNames is set
        /// again or the navigator is reset.
        /// </summary>
        private PracticeNavigator()
        {
            //populate the studentLessonNames from practiceDatabase
            studentLessonNames = GetPractices();

            //initial mode
            Mode = PracticeMode.Machine;
        }

        /// <summary>
        /// Returns the practice names in the order the query yields them, and an empty table gives
        /// an empty list.
        /// </summary>
        public List<string> GetPractices()
        {
            DataConnection.Connection.Open();
            string table = SqlIdentifier.Quote(Student.CurrentStudent.Username + "practice");
            DataConnection.Command.CommandText = $"select name from {table} ";
            var reader = DataConnection.Command.ExecuteReader();
            var names = new List<string>();
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    names.Add(reader["name"].ToString());
                }
            }
            DataConnection.CloseConnection(reader);
            return names;
        }



        public void Save()
        {
            DataContractSerializer f = new DataContractSerializer(typeof(PracticeNavigator));
            // FileMode.Create overwrites any earlier save.
            using (Stream s = new FileStream(serPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                f.WriteObject(s, this);
            }
        }

        /// <summary>
        /// Replaces only the shared instance, so references already taken from GetNavigator keep
        /// the old one.
        /// </summary>
        public void ResetNavigator()
        {
            navigator = new PracticeNavigator();
        }

        public static bool Load()
        {
            if (!File.Exists(serPath))
                return false;
            DataContractSerializer f = new DataContractSerializer(typeof(PracticeNavigator));

            try
            {
                using (Stream s = File.OpenRead(serPath))
                {
                    navigator = (PracticeNavigator)f.ReadObject(s);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static PracticeNavigator GetNavigator()
        {
            return navigator;
        }

        public Lesson NavigateNextLesson()
        {
            while (true)
            {
                if (Mode == PracticeMode.Machine)
                {

                    // Next(1, 4) yields 1, 2 or 3, one for each category table.
                    randomInt = random.Next(1, 4);
                    switch (randomInt)
                    {
                        case 1: currentLesson.LessonText = (GetLessonText("jokes").Trim() + " "); break;
                        case 2: currentLesson.LessonText = (GetLessonText("Facts").Trim() + " "); break;
                        case 3: currentLesson.LessonText = (GetLessonText("quotes").Trim() + " "); break;
                        default: Debugger.Break(); break;
                    }
                }
                else if (Mode == PracticeMode.UD)
                {
                    // With no practices the mode switches to Machine for good, and the loop draws
                    // a machine text instead.
                    if (studentLessonNames.Count == 0)
                    {
                        Mode = PracticeMode.Machine;
                        continue;
                    }
                    else
                    {
                        // Advances with wrap-around: with three names, index 2 becomes 3 and then
                        // 0.
                        currentStdLessonNumber++;
                        if (currentStdLessonNumber >= studentLessonNames.Count)
                            currentStdLessonNumber = 0;

                        QueryStudentPractice(studentLessonNames[currentStdLessonNumber]);
                    }
                }
                // Both branches append a space to the text, so it is never empty and the loop ends
                // after one pass, apart from the retry after the switch to Machine.
                if (!String.IsNullOrEmpty(currentLesson.LessonText)) break;
            }
            return currentLesson;
        }

        public Lesson NavigatePrevLesson()
        {
            // Machine texts are drawn at random and have no order, so only the student's own
            // practices step back; otherwise the current lesson stays.
            if (Mode == PracticeMode.UD && studentLessonNames.Count > 0)
            {
                // Moves to the previous practice and wraps to the last from the first, or from a
                // position outside the list.
                currentStdLessonNumber--;
                if (currentStdLessonNumber < 0 || currentStdLessonNumber >= studentLessonNames.Count)
                    currentStdLessonNumber = studentLessonNames.Count - 1;

                // Loads the text into the shared lesson returned below.
                QueryStudentPractice(studentLessonNames[currentStdLessonNumber]);
            }
            return currentLesson;
        }

        public Lesson NavigateCurrentLesson()
        {
            // Draws a first lesson only while the shared lesson has no text.
            if (currentLesson.LessonText == null)
                NavigateNextLesson();
            return currentLesson;
        }

        /// <summary>
        /// textCategory goes into the SQL as a table name, so it must be one of the category
        /// tables.
        /// </summary>
        string GetLessonText(string textCategory)
        {
            DataConnection.Connection.Open();
            DataConnection.Command.CommandText = $"select id from {textCategory};";
            SQLiteDataReader reader = DataConnection.Command.ExecuteReader();
            int counter = 0;
            while (reader.Read())
            {
                counter++;
            }
            reader.Close();
            // Picks an id from 1 to the row count, which finds a row only if ids run from 1
            // without gaps. With an empty table Next(1, 1) gives 1, and an empty string comes back
            // when no row matches.
            int id = random.Next(1, counter + 1);

            // The column name is the table name cut at its last 's': "jokes" gives "joke", "Facts"
            // gives "Fact" and "quotes" gives "quote".
            string word = textCategory.Substring(0, textCategory.LastIndexOf('s'));
            DataConnection.Command.CommandText = $"select {word} from {textCategory} where id = @id";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@id", id);
            SQLiteDataReader textReader = DataConnection.Command.ExecuteReader();
            string output = "";
            if (textReader.HasRows)
            {
                textReader.Read();
                output = textReader[word].ToString();
            }
            DataConnection.CloseConnection(textReader);
            return output;
        }

        /// <summary>
        /// Sets the shared lesson's text to the practice's text, trimmed and followed by a space,
        /// so an unknown name gives a text of just a space.
        /// </summary>
        public Lesson QueryStudentPractice(String selected)
        {
            DataConnection.Connection.Open();
            string table = SqlIdentifier.Quote(Student.CurrentStudent.Username + "Practice");
            DataConnection.Command.CommandText = $"select text from {table} where name = @name";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@name", selected);
            SQLiteDataReader reader = DataConnection.Command.ExecuteReader();
            string output = "";
            if (reader.HasRows)
            {
                reader.Read();
                output = reader["text"].ToString();
            }
            currentLesson.LessonText = output.Trim() + " ";
            DataConnection.CloseConnection(reader);
            return currentLesson;
        }
    }
}
