/*
 * Backs the login screen: it lists the students returned by Student.GetStudents, and selecting one
 * makes it Student.CurrentStudent and updates IsAccountLocked from that student's IsLocked flag.
 * The entered username and password are held for the view, StudentPassword reads the selected
 * student's password, and LoginCommand is enabled only while a student is selected.
 */
using System;
using System.Collections.Generic;
using T3Models;

namespace T3ViewModels
{
    public class LoginViewModel : VMBase
    {
        private String selectedUsername;
        private String password;
        private bool isAccountLocked;
        private Student selected;
        
        public bool IsAccountLocked
        {
            get { return isAccountLocked; }
            set 
            {
                isAccountLocked = value;
                OnPropertyChanged("IsAccountLocked");
            }
        }
        
        public Student Selected 
        {
            get { return selected; }
            set 
            { 
                selected = value;
                // Merely changing the selection changes the static current student, and a null
                // selection sets it to null.
                Student.CurrentStudent = value;
                OnPropertyChanged("Selected");
                // Set after the notification and through the property, so the lock state shown
                // follows the selection.
                IsAccountLocked = selected != null && selected.IsLocked;
            }
        }

        public String SelectedUserName 
        {
            get { return selectedUsername; }
            set 
            { 
                selectedUsername = value;
                OnPropertyChanged("SelectedUserName");
            }
        }

        public String StudentPassword
        {
            // Reads straight from the selected student, so it throws a NullReferenceException
            // while nothing is selected.
            get { return selected.Password; }
        }
                
        public String EnteredPassword 
        {
            get { return password; }
            set 
            { 
                password = value;
                OnPropertyChanged("EnteredPassword");
            }
        }

        /// <summary>
        /// Gets the students the login list shows.
        /// </summary>
        public List<Student> Users { get; private set; }

        public LoginViewModel()
        {
            // Loaded once at construction; students added later don't appear in this list.
            Users = Student.GetStudents();
            // The typed overload is bound here, so by DelegateCommand.Execute LoginExecute runs
            // only when a non-null parameter is passed.
            LoginCommand = new DelegateCommand<Object>(this.LoginExecute, this.LoginCanExecute);
        }

        public DelegateCommand<Object> LoginCommand { get; private set; }
                

        private void LoginExecute(object o)
        {
        }
        
        private bool LoginCanExecute(object o)
        {
            // Checks only for a selection, so a student whose account is locked still enables the
            // command.
            return this.selected != null;
        }                
    }
}
