/*
 * Edits, registers, locks and deletes a student account. The constructor edits
 * Student.CurrentStudent when one exists, or otherwise a new student, and wraps it in a
 * StudentAccount that LockAccount and UnlockAccount use. Property setters trim input and write
 * straight into that student, and RegisterCommandCanExecute inspects those fields. Registration
 * runs on a worker thread and reports through events. Static helpers list students and check
 * usernames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using T3Models;

namespace T3ViewModels
{
    public class StudentViewModel : VMBase
    {
        private Student std;

        private StudentAccount acc;

        string status;

        string password;

        public event Action OnSuccessfullyRegistered;
        public event Action<string> OnRegistrationFailed;
        public event Action OnUserDeleted;

        public Student Student
        {
            get { return std; }
        }

        public DelegateCommand<object> RegisterStudentCommand { get; set; }

        public DelegateCommand<object> DeleteStudentCommand { get; set; }

        /// <summary>
        /// Holds the lock button's caption, which is the opposite of the account's state: a locked
        /// account shows Unlock Account.
        /// </summary>
        public string LockStatus
        {
            get { return status; }
            set { status = value.Trim(); OnPropertyChanged("LockStatus"); }
        }

        public string Password
        {
            get { return password; }
            // Trimmed on assignment, with no change notification raised.
            set { password = value.Trim(); }
        }

        public string Name
        {
            get { return std.Name; }
            set { std.Name = value.Trim(); OnPropertyChanged("Name"); }
        }

        public string UserName
        {
            get { return std.Username; }
            set { std.Username = value.Trim(); OnPropertyChanged("UserName"); }
        }

        public string Gender
        {
            get { return std.Gender; }
            set 
            {
                // "0" maps to Male, "1" to Female, and any other value maps to the fallback
                // string.
                if (value == "0")
                {
                    std.Gender = "Male";
                }
                else if (value == "1")
                {
                    std.Gender = "Female";
                }
                else
                {
                    std.Gender = "Unkown";
                }
                OnPropertyChanged("Gender");
            }
        }

        public void UnlockAccount()
        {
            acc.Unlock();
            LockStatus = "Lock Account";
        }

        public string DOB
        {
            get { return std.DOB; }
            set { std.DOB = value.Trim(); OnPropertyChanged("DOB"); }
        }

        public StudentViewModel()
        {
            // A new student starts at stage 1, unlocked, with today's date from TDateConvetor as
            // its creation date.
            this.std = Student.CurrentStudent ?? new Student()
            {
                Stage = 1,
                CreationDate = TDateConvetor.ConvertToTDate(DateTime.Now).DateString,
                IsLocked = false
            };

            acc = new StudentAccount(this.std);
            // Without a current student, LockStatus stays unset until LockAccount or UnlockAccount
            // assigns it.
            if (Student.CurrentStudent != null)
            {
                LockStatus = Student.CurrentStudent.IsLocked ? "Unlock Account" : "Lock Account";
            }
            
            // CanExecute reads the student's current fields each time it is queried.
            RegisterStudentCommand = new DelegateCommand<object>(RegisterCommandExecute, RegisterCommandCanExecute);
            DeleteStudentCommand = new DelegateCommand<object>(DeleteCommandExecute, x=>true);
        }

        private void DeleteCommandExecute()
        {
            StudentAccount.Delete(std);
            // The current student is cleared before OnUserDeleted is raised, so handlers see no
            // current student.
            Student.CurrentStudent = null;
            if (OnUserDeleted != null)
            {
                OnUserDeleted();
            }
        }

        private bool RegisterCommandCanExecute(object o)
        {
            // Gender is not checked. For example, Username "u1", Name "N" and DOB "" returns
            // false.
            string[] properties = { std.Username, std.Name, std.DOB };

            foreach (var x in properties)
            {
                if (string.IsNullOrEmpty(x))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs on a worker thread, so OnSuccessfullyRegistered and OnRegistrationFailed are raised
        /// off the UI thread. The student is set as current once the account is created.
        /// </summary>
        private void RegisterCommandExecute()
        {
            Task.Factory.StartNew(() => 
            {
                try
                {
                    StudentAccount.Create(std);
                }
                catch (Exception e)
                {
                    // A failed Create reports the exception's message and returns, so
                    // CurrentStudent stays unchanged.
                    if (OnRegistrationFailed != null)
                        OnRegistrationFailed(e.Message);
                    return;
                }
                Student.CurrentStudent = std;

                if (OnSuccessfullyRegistered != null)
                {
                    OnSuccessfullyRegistered();
                }  
            });
        }

        public static List<Student> GetStudents()
        {
            return Student.GetStudents();
        }

        public static bool HasStudents()
        {
            return Student.GetStudentCount() > 0;
        }

        public void LockAccount(string password)
        {
            // LockStatus changes only after acc.Lock returns; if Lock throws, the caption stays as
            // it was.
            acc.Lock(password);
            LockStatus = "Unlock Account";
        }

        public static bool UsernameExist(string username) 
        {
            // Both sides are lowercased, so the match ignores case: "AB" matches a stored "ab".
            var users = GetStudents().Select(std => std.Username.ToLower());
            return users.Contains(username.ToLower());
        }
    }
}
