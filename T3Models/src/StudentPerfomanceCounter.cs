using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace T3Models
{
    /// <summary>
    /// Stores the calculated perfomance of the student.
    /// </summary>
    [Serializable]
    internal class StudentPerfomanceCounter
    {
        private static StudentPerfomanceCounter stdPerf;
        private static string path;

        /// <summary>
        /// Gets or sets the letters frequncies, inaccuracies and the average time taken for input.
        /// </summary>
        public LetterPerfomanceCounter LetterStats { get; set; }


        /// <summary>
        /// Gets or sets the average speed of a student.
        /// </summary>
        public double AverageSpeed { get; set; }


        /// <summary>
        /// Gets or sets the average accuracy of a student
        /// </summary>
        public double AverageAccuracy { get; set; }


        /// <summary>
        /// Gets or sets the true accuracy of the student
        /// </summary>
        public double AverageTrueAccuracy { get; set; }


        /// <summary>
        /// Gets the average speed in cpm of the student.
        /// </summary>
        public double AverageCPMSpeed { get; internal set; }

        /// <summary>
        /// Gets a singleton reference to StudentPerfomanceCounter
        /// </summary>
        /// <returns>
        /// A reference to StudentPerfomanceCounter
        /// </returns>
        public static StudentPerfomanceCounter GetStudentPerfomanceCounter()
        {
            if (Student.CurrentStudent != null)
            {
                // After a change of student the new student's figures are loaded, so they are saved
                // under that student's file.
                string studentPath = Path.Combine(DataConnection.DataFolder,
                    Student.CurrentStudent.Username + "stdPC.dat");

                if (stdPerf == null || path != studentPath)
                {
                    path = studentPath;
                    LoadStudentPerfomance();
                }
                // Older files, or a fresh instance, can lack LetterStats; it is created on demand
                // so callers never receive it as null.
                if (stdPerf.LetterStats == null)
                {
                    stdPerf.LetterStats = new LetterPerfomanceCounter(Student.CurrentStudent.Username);
                }

                return stdPerf;
            }
            // Returns null when no student is logged in, so callers must check for it.
            return null;
        }
        private StudentPerfomanceCounter()
        {

        }

        private static void LoadStudentPerfomance()
        {
            if (!File.Exists(path))
            {
                stdPerf = new StudentPerfomanceCounter();
                return;
            }
            using (FileStream fs = File.OpenRead(path))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new PerfomanceBinder();
                // A corrupt or rejected file throws from here, and nothing in this class catches
                // it.
                stdPerf = (StudentPerfomanceCounter)bf.Deserialize(fs);
            }
        }


        /// <summary>
        /// Only lets the perfomance file resolve types of this assembly, plain values
        /// and the generic collections holding them.
        /// </summary>
        private sealed class PerfomanceBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsKnown(type))
                    throw new SerializationException("Unexpected type in perfomance file: " + typeName);
                return type;
            }

            private static bool IsKnown(Type type)
            {
                // Arrays and generic arguments are checked recursively, so a list of some foreign
                // type is refused even though the list type itself is allowed.
                if (type.IsArray)
                    return IsKnown(type.GetElementType());
                if (type.IsGenericType && !type.GetGenericArguments().All(IsKnown))
                    return false;
                if (type.Assembly == typeof(StudentPerfomanceCounter).Assembly)
                    return true;
                // Outside this assembly, only types defined in the core library are allowed, and
                // only the plain value kinds and generic collections listed below.
                if (type.Assembly != typeof(object).Assembly)
                    return false;
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(TimeSpan)
                    || type.Namespace == "System.Collections.Generic";
            }
        }


        /// <summary>
        /// Saves a student letter and lesson perfomance to disk.
        /// </summary>
        public void SaveStudentPerfomance()
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                new BinaryFormatter().Serialize(fs, this);
            }
            // The letter statistics are saved after this file and into their own file. LetterStats
            // must be non-null, which GetStudentPerfomanceCounter guarantees.
            LetterStats.SaveLetterPerfomance();
        }
    }
}
