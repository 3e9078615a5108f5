/*
 * Builds the main window by giving each tab and group its own view model, then turns view-model
 * events into list refreshes, notifications and closing. Handlers that touch controls go through
 * the window's Dispatcher, because those events can be raised off the UI thread. The window joins
 * the static App.OnShrinked event when it is built and leaves it while closing. Closing writes the
 * current student's lesson and practice progress, settings and history.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using T3Models;
using T3ViewModels;

namespace CalviVel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: each tab is bound to its own view model.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// These five are fields because the constructor subscribes to their events and
        /// Window_Closing or btnLock_Click use them later; the other view models are created inline
        /// and kept only as a DataContext.
        /// </summary>
        LessonViewModel lessons = new LessonViewModel();
        PracticeViewModel practice = new PracticeViewModel();
        StudentViewModel account = new StudentViewModel();
        SuggestViewModel suggestion = new SuggestViewModel();
        LessonCreator lessonCreator = new LessonCreator();

        public MainWindow()
        {
            InitializeComponent();
            tabLesson.DataContext = lessons;
            tabPractice.DataContext = practice;
            grpPracticeEraser.DataContext = new PracticeEraser();
            grpLessonCreator.DataContext = lessonCreator;
            grpLessonEditor.DataContext = new LessonEditor();
            grpLessonEraser.DataContext = new LessonEraser();
            tabHistory.DataContext = new HistoryVM();
            tabAccount.DataContext = account;
            tabSuggestion.DataContext = suggestion;

            // The name lists are plain lists: they are read again when the view models say
            // they changed.
            lessons.LessonsNamesChanged += () => Dispatcher.Invoke(() =>
            {
                Refresh(lstLessons);
                Refresh(lstLessonEditor);
                Refresh(lstLessonEraser);
            });
            practice.LessonsNamesChanged += () => Dispatcher.Invoke(() =>
            {
                Refresh(lstPractices);
                Refresh(lstPracticeEraser);
            });
            lessonCreator.OnLessonCreated += () => Notifier.Show("Lesson saved successfully.");
            lessonCreator.OnLessonCreateFailed += message => Notifier.Show("Lesson was not saved!\n" + message);
            suggestion.OnSubmited += message => Dispatcher.Invoke(() => Notifier.Show(message));
            // Deleting the account clears Student.CurrentStudent, so the Close it triggers skips
            // the saving in Window_Closing.
            account.OnUserDeleted += Close;
            App.OnShrinked += App_OnShrinked;
        }

        private static void Refresh(ItemsControl list)
        {
            // UpdateTarget reads the bound source property again and Items.Refresh enumerates it
            // again, which a plain list changed in place needs; the list must have a bound
            // ItemsSource, since GetBindingExpression returns null otherwise.
            BindingOperations.GetBindingExpression(list, ItemsControl.ItemsSourceProperty).UpdateTarget();
            list.Items.Refresh();
        }

        /// <summary>
        /// A PracticeCreator shrinks itself away after a save; a fresh one takes its place.
        /// </summary>
        private void App_OnShrinked()
        {
            practiceCreatorHost.Content = new PracticeCreator();
        }

        private void btnLock_Click(object sender, RoutedEventArgs e)
        {
            // LockStatus doubles as the button caption: "Unlock Account" means the account is
            // locked now.
            if (account.LockStatus == "Unlock Account")
            {
                account.UnlockAccount();
            }
            else
            {
                account.LockAccount(pwdLock.Password);
                pwdLock.Clear();
            }
        }

        /// <summary>
        /// Keeps the student's progress, settings and history, unless the account was deleted.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Leaving the static event comes first so it happens on every close, including after a
            // deletion; a static event would otherwise keep a reference to the closed window.
            App.OnShrinked -= App_OnShrinked;
            if (Student.CurrentStudent == null)
            {
                return;
            }
            lessons.SaveLessonProgress();
            practice.SaveLessonProgress();
            SettingsVm.SaveSettings();
            HistoryVM.RegisterHistory();
        }
    }
}
