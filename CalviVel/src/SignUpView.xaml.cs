using System;
using System.Windows;
using T3Models;
using T3ViewModels;

namespace CalviVel
{
    /// <summary>
    /// Interaction logic for SignUpView.xaml
    /// </summary>
    public partial class SignUpView : Window
    {
        StudentViewModel student;

        public SignUpView()
        {
            InitializeComponent();
            // StudentViewModel edits the current student when there is one; signing up is for a
            // new student.
            Student.CurrentStudent = null;
            student = new StudentViewModel();
            student.OnSuccessfullyRegistered += Student_OnSuccessfullyRegistered;
            student.OnRegistrationFailed += message => Dispatcher.Invoke(() => Notifier.Show("Sign up failed!\n" + message));
            this.DataContext = student;
        }

        private void btnSignUp_Click(object sender, RoutedEventArgs e)
        {
            if (!student.RegisterStudentCommand.CanExecute(null))
            {
                Notifier.Show("Please give your name, a username\n and your date of birth.");
                return;
            }
            if (StudentViewModel.UsernameExist(student.UserName))
            {
                Notifier.Show("This username is taken.\n Please choose another one.");
                return;
            }
            student.RegisterStudentCommand.Execute(null);
        }

        /// <summary>
        /// Raised on the worker thread that registered the student; the window is handled on its
        /// own thread, as LoginView hands over to the main window.
        /// </summary>
        private void Student_OnSuccessfullyRegistered()
        {
            Dispatcher.Invoke(() =>
            {
                this.Hide();
                try
                {
                    new MainWindow().ShowDialog();
                }
                catch (Exception ex)
                {
                    Notifier.Show("Error!\n Sorry something went wrong.");
                    SuggestViewModel.SubmitException(ex);
                }
                this.Close();
            });
        }
    }
}
