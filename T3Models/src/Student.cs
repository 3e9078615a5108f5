using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace T3Models
{
    /// <summary>
    /// Representaits a Student with his user account attributes.
    /// </summary>
    public class Student 
	{
		private static Student currentStudent;

        /// <summary>
        /// Gets or Sets the id of the student
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or Sets the name of the student.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets the username of  the student
        /// </summary>
        public string Username { get; set; }


        /// <summary>
        /// Gets or Sets the Password of the student
        /// </summary>
        public string Password { get; set; }


        /// <summary>
        /// Gets or Sets the stage of the student.
        /// </summary>
        public int Stage { get; set; }


        /// <summary>
        /// Gets or Sets the gender of the studentt
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// Gets or Sets the Creation Date of the student
        /// </summary>
        public string CreationDate { get; set; }

        /// <summary>
        /// Gets or Sets the Date Of Birth of the student
        /// </summary>
        public string DOB { get; set; }

        /// <summary>
        /// Gets or Sets wether the student is locked or not.
        /// </summary>
        public bool IsLocked { get; set; }


        /// <summary>
        /// Gets or Sets the current student.
        /// </summary>
        public static Student CurrentStudent
        {
            get { return Student.currentStudent; }
            set { Student.currentStudent = value; }
        }


        /// <summary>
        /// Initializes an empty Student.
        /// </summary>
        public Student() { }


        /// <summary>
        /// Gets all student saved in the database.
        /// </summary>
        /// <returns>
        /// A list of students.
        /// </returns>
        public static List<Student> GetStudents()
        {
            // This class shares the single DataConnection command. The connection is opened here
            // and closed through CloseConnection once the reader is done.
            DataConnection.Connection.Open();
            DataConnection.Command.CommandText = "select * from students";
            SQLiteDataReader read = DataConnection.Command.ExecuteReader();

            List<Student> studs = new List<Student>();

            if (read.HasRows)
            {
                while (read.Read())
                {
                    studs.Add(new Student()
                    {
                        Id = Convert.ToInt32(read["id"]),
                        Name = read["name"].ToString(),
                        Username = read["username"].ToString(),
                        Password = read["password"].ToString(),
                        Stage = Convert.ToInt32(read["stage"]),
                        Gender = read["gender"].ToString(),
                        DOB = read["dob"].ToString(),
                        CreationDate = read["creationdate"].ToString(),
                        IsLocked = read["isLocked"].ToString() == "1"
                    });
                }
            }
            DataConnection.CloseConnection(read);
            return studs;
        }


        /// <summary>
        /// Makes a student either based on the username given, then sets the current student
        /// to that student.
        /// </summary>
        /// <param name="studentUsername">
        /// The username.
        /// </param>
        public static void MakeStudent(string studentUsername)
        {
            DataConnection.Connection.Open();
            DataConnection.Command.CommandText = "select * from students where username == @username";
            SQLiteDataReader read;
            // The command is shared, so the parameters of earlier queries are cleared first.
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@username", studentUsername);

            read = DataConnection.Command.ExecuteReader();

            if (read.HasRows)
            {
                read.Read();
                currentStudent = new Student()
                {
                    Id = Convert.ToInt32(read["id"]),
                    Name = read["name"].ToString(),
                    Username = read["username"].ToString(),
                    Password = read["password"].ToString(),
                    Stage = Convert.ToInt32(read["stage"]),
                    Gender = read["gender"].ToString(),
                    DOB = read["dob"].ToString(),
                    CreationDate = read["creationdate"].ToString(),
                    IsLocked = read["isLocked"].ToString() == "1"
                };
            }

            DataConnection.CloseConnection(read);
        }

        /// <summary>
        /// Initailzies a Student based on the given username
        /// </summary>
        /// <param name="studentUsername">
        /// The username
        /// </param>
        public Student(string studentUsername)
        {
            MakeStudent(studentUsername);
            // MakeStudent fills the current student; this instance takes its values when the
            // username was found.
            Student made = currentStudent;
            if (made != null && made.Username == studentUsername)
            {
                Id = made.Id; Name = made.Name; Username = made.Username; Password = made.Password;
                Stage = made.Stage; Gender = made.Gender; DOB = made.DOB; CreationDate = made.CreationDate;
                IsLocked = made.IsLocked;
            }
        }


        /// <summary>
        /// Updates the student stage and save it.
        /// </summary>
        internal void UpdateStage()
        {
            // Stage is read from this instance, so set it before calling. The connection is opened
            // after the command is prepared and closed at once, even when the update throws.
            DataConnection.Command.CommandText = "update students set stage = @level where username =@username";
            DataConnection.Command.Parameters.Clear();
            DataConnection.Command.Parameters.AddWithValue("@level", this.Stage);
            DataConnection.Command.Parameters.AddWithValue("@username", this.Username);
            DataConnection.Connection.Open();
            try
            {
                DataConnection.Command.ExecuteNonQuery();
            }
            finally
            {
                DataConnection.Connection.Close();
            }
        }


        /// <summary>
        /// Gets the current student.
        /// </summary>
        /// <returns>
        /// The current student
        /// </returns>
        public static Student GetCurrentStudent()
        {
            return currentStudent;
        }


        /// <summary>
        /// Gets the number of the students stored in the database.
        /// </summary>
        /// <returns>
        /// The count of students as an integer.
        /// </returns>
        public static int GetStudentCount()
        {
            DataConnection.Connection.Open();
            DataConnection.Command.CommandText = "select username from students";
            SQLiteDataReader read = DataConnection.Command.ExecuteReader();

            // Every row is stepped through and counted.
            int count = 0;
            while (read.Read())
                count++;

            DataConnection.CloseConnection(read);
            return count;
        }

    }
}
