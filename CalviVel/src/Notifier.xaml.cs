/*
 * A modal message box whose row of buttons is built in code. The parameterless constructor creates
 * four buttons, wires each one to the same Close handler and shows only OK. The NotifierButtons
 * constructor then swaps in the chosen set. The static Show method displays a message with the OK
 * button and blocks until the window closes. Every button only closes the window and sets no
 * DialogResult.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CalviVel
{
    /// <summary>
    /// Interaction logic for Notifier.xaml
    /// </summary>
    public partial class Notifier : Window
    {
        public enum NotifierButtons
        {
            OK,
            YesNo,
            OKCancel,
            Cancel
        }

        /// <summary>
        /// These buttons live for the window's lifetime, and only those added to stkButtons are
        /// visible.
        /// </summary>
        Button okayButton = new Button(), yesButton = new Button(), cancelButton = new Button(), noButton = new Button();
        public Notifier()
        {
            InitializeComponent();
            okayButton.Content = "OK";
            yesButton.Content = "Yes";
            noButton.Content = "No";
            cancelButton.Content = "Cancel";
            okayButton.Click += OkayButton_Click;
            noButton.Click += OkayButton_Click;
            yesButton.Click += OkayButton_Click;
            cancelButton.Click += OkayButton_Click;

            stkButtons.Children.Add(okayButton);
        }

        public Notifier(NotifierButtons buttons) : this()
        {
            // this() has already added okayButton, so it is removed first; otherwise it would stay
            // visible in the YesNo and Cancel layouts and would be added twice for OK and
            // OKCancel.
            stkButtons.Children.Remove(okayButton);
            switch (buttons)
            {
                case NotifierButtons.OK:
                    stkButtons.Children.Add(okayButton);
                    break;
                case NotifierButtons.YesNo:
                    stkButtons.Children.Add(yesButton);
                    stkButtons.Children.Add(noButton);
                    break;
                case NotifierButtons.OKCancel:
                    stkButtons.Children.Add(okayButton);
                    stkButtons.Children.Add(cancelButton);
                    break;
                case NotifierButtons.Cancel:
                    stkButtons.Children.Add(cancelButton);
                    break;
            }
        }

        private void OkayButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public static void Show(string message)
        {
            new Notifier()
            {
                // The object initializer sets the Text of the XAML-named tblMessage after the
                // constructor's InitializeComponent has run.
                tblMessage = {Text = message}
            }.ShowDialog();
        }
    }
}
