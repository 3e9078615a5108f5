/*
 * Decides at startup whether to show the login form or go straight to sign-up when no students
 * exist, and binds the form to a LoginViewModel. Pressing Login opens MainWindow directly, unless
 * the view model reports a locked account; in that case the window swaps to a password panel and
 * btnProceed_Click opens MainWindow once the password matches. Every navigation hides this window,
 * shows the next one as a modal dialog and closes this window when the dialog returns. Exceptions
 * raised during navigation are shown through Notifier and passed to
 * SuggestViewModel.SubmitException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using T3Models;
using T3ViewModels;

namespace CalviVel
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        /// <summary>
        /// One view model instance serves as the DataContext, and btnLogin and btnProceed read its
        /// IsAccountLocked and Selected, so it should not be replaced after construction.
        /// </summary>
        LoginViewModel loginVM = new LoginViewModel();
        public LoginView()
        {
            InitializeComponent();

            // With no students stored, the login form is never used: the window hides, sign-up
            // runs modally, and this window closes once sign-up returns.
            if (!StudentViewModel.HasStudents())
            {
                try
                {
                    this.Hide();
                    new SignUpView().ShowDialog();
                }
                catch (Exception ex)
                {
                    Notifier.Show("Error!\n Sorry something went wrong.");
                    SuggestViewModel.SubmitException(ex);
                    this.Close();
                }
                this.Close();
            }

            this.DataContext = loginVM;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // A locked account needs a second step: the login grid collapses, the password panel
            // appears, and btnProceed_Click completes the login.
            if (loginVM.IsAccountLocked)
            {
                stkPassword.Visibility = Visibility.Visible;
                grdLogin.Visibility = Visibility.Collapsed;
                return;
            }
            try
            {
                this.Hide();
                // ShowDialog blocks until MainWindow closes, so Close runs only after the user
                // leaves the main window.
                new MainWindow().ShowDialog();
                this.Close();
            }
            catch (Exception ex)
            {
                Notifier.Show("Error!\n Sorry something went wrong.");
                SuggestViewModel.SubmitException(ex);
                this.Close();
            }
        }

        private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
            try
            {
                new SignUpView().ShowDialog();
            }
            catch (Exception ex)
            {
                Notifier.Show("Error!\n Sorry something went wrong.");
                SuggestViewModel.SubmitException(ex);
                this.Close();
            }
            this.Close();
        }

        private void this_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the user move the window by dragging wherever this handler is
            // attached, while the left button is held.
            this.DragMove();
        }

        private void btnProceed_Click(object sender, RoutedEventArgs e)
        {
            // The typed password is checked against the stored hash; on mismatch the box is
            // cleared and refocused so the student can retry in place.
            if (!StudentAccount.CheckPassword(loginVM.Selected, pwd.Password))
            {
                Notifier.Show("Incorrect Password!");
                pwd.Clear();
                pwd.Focus();
            }
            else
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
                    this.Close();
                }
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Returns from the password step to the login grid without checking anything.
            stkPassword.Visibility = Visibility.Collapsed;
            grdLogin.Visibility = Visibility.Visible;
        }
    }
}
