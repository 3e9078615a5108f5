/*
 * A UserControl front end for T3ViewModels.PracticeCreator. It binds to the view model and listens
 * for its created and failed events, writing the outcome into runMessage and sliding the brdConf
 * banner open to a height of 200 over 200 ms. Pressing OK after a successful save shrinks the
 * whole control to zero height, and when that animation finishes it calls
 * App.RaiseOnShrinkedEvent. After a failure, OK only resets the flag, and Cancel clears both text
 * boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using T3ViewModels;

namespace CalviVel
{
    /// <summary>
    /// Interaction logic for PracticeCreator.xaml
    /// </summary>
    public partial class PracticeCreator : UserControl
    {
        T3ViewModels.PracticeCreator creator = new T3ViewModels.PracticeCreator();
        /// <summary>
        /// From is not set on either animation, so each run starts from the element's current
        /// height.
        /// </summary>
        DoubleAnimation shrinkAnimation = new DoubleAnimation();
        DoubleAnimation showAnimation = new DoubleAnimation();
        public PracticeCreator()
        {
            InitializeComponent();
            creator.OnLessonCreated += Creator_OnLessonCreated;
            creator.OnLessonCreateFailed += Creator_OnLessonCreateFailed;
            this.DataContext = creator;
            shrinkAnimation.Duration =
                    showAnimation.Duration = TimeSpan.FromMilliseconds(200);
            shrinkAnimation.To = 0;
            shrinkAnimation.Completed += ShrinkAnimation_Completed;
            showAnimation.To = 200;
        }

        private void ShrinkAnimation_Completed(object sender, EventArgs e)
        {
            App.RaiseOnShrinkedEvent();
        }

        private void Creator_OnLessonCreateFailed(string obj)
        {
            runMessage.Text = "was not saved!. " + obj;
            brdConf.BeginAnimation(FrameworkElement.HeightProperty, showAnimation);
            lessonSaveSuccess = false;
        }

        private void Creator_OnLessonCreated()
        {
            txtLessonText.Clear();
            txtLessonName.Clear();
            runMessage.Text = "saved successfully!.";
            brdConf.BeginAnimation(FrameworkElement.HeightProperty, showAnimation);
            lessonSaveSuccess = true;
        }

        /// <summary>
        /// Remembers the last save outcome so that btnOk collapses the control only after a
        /// success. It is reset on every OK press, so a second press does nothing until the next
        /// successful save.
        /// </summary>
        private bool lessonSaveSuccess = false;

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only txtLessonText is checked, so the placeholder shows exactly when the lesson text
            // is empty.
            if (txtLessonText.Text.Length > 0)
                tblPlaceHolder.Visibility = Visibility.Collapsed;
            else tblPlaceHolder.Visibility = Visibility.Visible;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (lessonSaveSuccess)
                this.BeginAnimation(FrameworkElement.HeightProperty, shrinkAnimation);
            lessonSaveSuccess = false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            txtLessonName.Clear();
            txtLessonText.Clear();
        }
    }
}
