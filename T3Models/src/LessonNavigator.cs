using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Data.SQLite;

namespace T3Models
{
    [Serializable]
    public class LessonNavigator
    {
        /// <summary>
        /// Shared by every instance, so Save always writes to the file chosen when the type was
        /// first initialised.
        /// </summary>
        private static string serPath;
        private static LessonNavigator navigator;
        private List<Lesson> lessons = new List<Lesson>();
        int currentLessonNumber;
        int currentStdLessonNumber;
        int lessonsCount;

        /// <summary>
        /// Fires when student lesson names changed.
        /// </summary>
        public static event Action OnLessonNamesChanged;

        public Lesson CurrentLesson { get; private set; }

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

        public string CurrentStudentLessonName
        {
            get { return currentStdLessonName; }
            set
            {
                currentStdLessonName = value;
                // IndexOf gives -1 for a name not in the list, and later lookups then index with
                // -1.
                currentStdLessonNumber = studentLessonNames.IndexOf(value);
            }
        }

        List<string> studentLessonNames;
        string currentStdLessonName;

        //this is to select a random lesson for machine lessons.
        static LessonGenerator generator;

        static LessonNavigator()
        {
            // The data file is named after the student who is current when this type is first
            // touched, so a later change of student keeps the same path until the process
            // restarts.
            serPath = Path.Combine(DataConnection.DataFolder, Student.CurrentStudent.Username + "Navigator.dat");
            // Load sets the static navigator itself on success; a fresh one is built only when the
            // file is absent or cannot be read.
            if (!Load())
            {
                navigator = new LessonNavigator();
            }

            if (generator == null)
                generator = new LessonGenerator();
        }

        /// <summary>
        /// Starts the current navigator anew
        /// No lesson serialised will be loaded
        /// </summary>
        public void ResetNavigator()
        {
            // Replaces the static generator and navigator; the instance this is called on keeps
            // its own state, so callers must fetch GetNavigator again afterwards.
            generator = new LessonGenerator();
            navigator = new LessonNavigator();
        }

        private LessonNavigator()
        {
            //populate the studentLessonNames from studentLesson Database
            studentLessonNames = Lesson.GetStudentLessons().Select(x => x.Name).ToList();

        }

        #region The Mechanism To Query each of the Lessons
        //Private function to query the curent lesson for machine and tutor lessons
        private Lesson QueryCurrentLesson(bool prev = false)
        {
            // Lessons are filtered by the student's current stage, so the stage must be changed
            // before this runs for the new lesson to match it.
            DataConnection.Command.CommandText = "select lesson, name, notesPath from lessons where stage = @level";
            //adding the parameters to the query
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@level", Student.CurrentStudent.Stage);
            DataConnection.Connection.Open();

            SQLiteDataReader reader = DataConnection.Command.ExecuteReader();
            List<Lesson> lessons = new List<Lesson>();

            while (reader.Read())
            {
                Lesson l = new Lesson()
                {
                    LessonText = reader["lesson"].ToString(),
                    Name = reader["name"].ToString(),
                    NotesPath = reader["notesPath"].ToString()
                };
                // An empty notes path from the database is stored as null, so callers test for
                // null rather than an empty string.
                l.NotesPath= l.NotesPath == "" ? null : l.NotesPath;

                lessons.Add(l);
            }

            DataConnection.CloseConnection(reader);

            //Randomly pick from the populated lessons.
            int rand = (new Random()).Next(0, lessons.Count);


            // With no lessons for the stage Next(0, 0) returns 0, and indexing the empty list then
            // throws; CanGoFoward keeps Next from raising the stage past the last one.
            Lesson selectedLesson = lessons[rand];

            // Going forward appends and advances the position; going back inserts at the head, so
            // earlier entries shift by one while currentLessonNumber stays the same.
            if (!prev) {

                //update the navigator
                this.lessons.Add(selectedLesson);
                currentLessonNumber++;
            }
            else
                this.lessons.Insert(0, selectedLesson);

            //update the lesson count
            lessonsCount++;

            //return the slected lesson
            return selectedLesson;
        }
        /// <summary>
        /// Raises lesson names changed event 
        /// </summary>
        public static void RaiseLessonNamesChangedEvent()
        {
            if (OnLessonNamesChanged != null)
            {
                OnLessonNamesChanged();
            }
        }

        /// <summary>
        /// Gets a list of lessons available
        /// </summary>
        /// <returns></returns>
        public List<Lesson> GetLessons()
        {
            return Lesson.GetLessons();
        }

        /// <summary>
        /// Gets a list of student lessons available
        /// </summary>
        /// <returns></returns>
        public List<Lesson> GetStudentLessons()
        {
            return Lesson.GetStudentLessons();
        }

        //Function to query the curent lesson for ud lessons.
        //the selected lesson is the one that the drag n drop is on.
        public Lesson QueryStudentLesson(string lessonName)
        {
            //The query.
            string table = SqlIdentifier.Quote(Student.CurrentStudent.Username + "Lessons");
            // The table name comes from the username and cannot be a parameter, so it is quoted by
            // SqlIdentifier; only the lesson name is bound.
            DataConnection.Command.CommandText = $"select * from {table} where name = @name;";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@name", lessonName);
            DataConnection.Connection.Open();

            //execute the query
            SQLiteDataReader reader = DataConnection.Command.ExecuteReader();
            // When no row matches, an empty Lesson with null text is returned rather than null.
            Lesson selectedLesson = new Lesson();
            //copy the result to the Lesson
            if (reader.HasRows)
            {
                reader.Read();
                selectedLesson.LessonText = reader["lesson"].ToString();
                selectedLesson.Name = reader["name"].ToString();
            }
            DataConnection.CloseConnection(reader);

            return selectedLesson;
        }
        #endregion


        public static LessonNavigator GetNavigator()
        {
            return navigator;
        }

        public void Save()
        {
            DataContractSerializer f = new DataContractSerializer(typeof(LessonNavigator));
            using (Stream s = new FileStream(serPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                f.WriteObject(s, this);
            }
        }

        public static bool Load()
        {
            DataContractSerializer f = new DataContractSerializer(typeof(LessonNavigator));

            try
            {
                using (Stream s = File.OpenRead(serPath))
                {
                    navigator = (LessonNavigator)f.ReadObject(s);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the current student defined lesson.
        /// </summary>
        /// <returns></returns>
        public Lesson GetCurrentStudentLesson()
        {
            // NextLesson may push the index up to Count, so it wraps to 0 here; for example with 3
            // names, index 3 becomes 0.
            if (currentStdLessonNumber == studentLessonNames.Count)
                currentStdLessonNumber = 0;

            return QueryStudentLesson(studentLessonNames[currentStdLessonNumber]);
        }

        public Lesson PreviousLesson()
        {
            if (Options.GetSettings().LessonMode == LessonMode.UserDefined)
            {
                if (currentStdLessonNumber > 0)
                    currentStdLessonNumber--;

                return CurrentLesson = GetCurrentStudentLesson();
            }
            else if (Options.GetSettings().LessonMode == LessonMode.MachineGenerated)
                return (CurrentLesson = generator.PreviousLesson());

            // Above 1 there is an earlier lesson still in the cached list, so the stage steps back
            // one and that entry is reused.
            if (currentLessonNumber > 1)
            {
                Student.CurrentStudent.Stage--;

                currentLessonNumber--;
                Student.CurrentStudent.UpdateStage();
            }
            else
            {
                // At the head of the cached list, a lesson for the previous stage is fetched and
                // put in front.
                if (Student.CurrentStudent.Stage > 1)
                {
                    Student.CurrentStudent.Stage--;
                    Student.CurrentStudent.UpdateStage();
                    return CurrentLesson = QueryCurrentLesson(true);
                }
            }

            CurrentLesson = lessons[currentLessonNumber - 1];
            return CurrentLesson;
        }

        public Lesson NextLesson()
        {
            if (Options.GetSettings().LessonMode == LessonMode.UserDefined)
            {
                // Stops at Count, one past the last name, which GetCurrentStudentLesson then wraps
                // to 0.
                if (currentStdLessonNumber < studentLessonNames.Count)
                    currentStdLessonNumber++;

                return CurrentLesson = GetCurrentStudentLesson();
            }
            else if (Options.GetSettings().LessonMode == LessonMode.MachineGenerated)
                return CurrentLesson = generator.NextLesson();

            // The stage always rises and is stored first, for both a cached lesson and a fresh
            // query, so QueryCurrentLesson reads the new stage.
            Student.CurrentStudent.Stage++;
            Student.CurrentStudent.UpdateStage();

            // Lessons already visited are replayed from the list before any new one is queried.
            if (currentLessonNumber < lessonsCount)
            {
                currentLessonNumber++;

                CurrentLesson = lessons[currentLessonNumber - 1];
                return CurrentLesson;
            }
            return CurrentLesson = QueryCurrentLesson();
        }

        public Lesson GetCurrentLesson()
        {
            if (CurrentLesson != null)
                return CurrentLesson;

            if (Options.GetSettings().LessonMode == LessonMode.UserDefined)
                return QueryStudentLesson(StudentLessonNames[currentStdLessonNumber]);
            else if (Options.GetSettings().LessonMode == LessonMode.MachineGenerated)
                return generator.CurrentLesson;

            return CurrentLesson = QueryCurrentLesson();

        }

        public void AddLesson(string lessonName, string lessonText, string lessonTitle = null)
        {
            string table = SqlIdentifier.Quote(Student.CurrentStudent.Username + "Lessons");
            DataConnection.Command.CommandText = $"insert into {table} (name,lesson) values(@name , @lesson);";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@name", lessonName);
            DataConnection.Command.Parameters.AddWithValue("@lesson", lessonText);
            DataConnection.Connection.Open();

            DataConnection.Command.ExecuteNonQuery();
            DataConnection.CloseConnection();
        }

        /// <summary>
        /// returns true if the current state of this meta lesson is true 
        /// can go back, else returns false
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static bool CanGoBack(object obj)
        {

            if (Student.CurrentStudent != null)
            {
                if (Options.GetSettings().LessonMode == LessonMode.TutorLessons)
                {
                    if (Student.CurrentStudent.Stage > 1)
                        return true;
                }
                else if (Options.GetSettings().LessonMode == LessonMode.UserDefined)
                    return true;
                return false;
            }
            return false;
        }

        /// <summary>
        /// In the tutor's lessons, true only while the lessons table holds a higher stage than the
        /// current student's; in the other modes always true.
        /// </summary>
        public static bool CanGoFoward(object obj)
        {
            if (Student.CurrentStudent != null && Options.GetSettings().LessonMode == LessonMode.TutorLessons)
            {
                DataConnection.Command.CommandText = "select count(*) from lessons where stage > @stage";
                DataConnection.Command.Parameters.Clear();
                DataConnection.Command.Parameters.AddWithValue("@stage", Student.CurrentStudent.Stage);
                DataConnection.Connection.Open();
                long higher = Convert.ToInt64(DataConnection.Command.ExecuteScalar());
                DataConnection.CloseConnection();
                return higher > 0;
            }
            return true;
        }
    }

    /// <summary>
    /// Quotes table names built from student names for use in SQL.
    /// </summary>
    internal static class SqlIdentifier
    {
        public static string Quote(string name)
        {
            // Inner double quotes are doubled and the whole name wrapped, so a name such as a"b
            // becomes "a""b"; null gives an empty quoted name.
            return "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
        }
    }
}
