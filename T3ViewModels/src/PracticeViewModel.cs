/*
 * Drives a typing practice screen: it loads a lesson from the shared PracticeNavigator into a
 * LessonManager, passes typed characters to that manager, and exposes the lesson text, name and
 * statistics for binding. Every lesson change ends in ChangeLesson, which stops the idle timer,
 * finishes the runner's current lesson and raises LessonChanged; this covers next, previous,
 * selection, reload and the constructor's first load. Typing starts a session, and a one-second
 * timer counts idle ticks and pauses the runner after five of them. The Pause command's Label, not
 * the runner, decides whether that command pauses or resumes. The navigator is held in a static
 * field, so all instances share its mode and position.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using T3Models;


namespace T3ViewModels
{
    public class PracticeViewModel : VMBase
    {
        /// <summary>
        /// Raised at the end of ChangeLesson with the new lesson's name first and its text second.
        /// </summary>
        public event Action<string, string> LessonChanged;
        public event Action LessonFinished;
        public event Action LessonsNamesChanged;

        /// <summary>
        /// Shared by every instance; the Is* mode setters write its Mode.
        /// </summary>
        static PracticeNavigator pNavigator = PracticeNavigator.GetNavigator();

        /// <summary>
        /// Elapsed is raised once a second after the constructor sets Interval, and on a
        /// thread-pool thread rather than the UI thread.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer();
        LessonManager runner;
        private Lesson lesson = new Lesson();

        public Options Settings 
        {
            get; set;
        }

        public DelegateCommand<object> NextLessonCommand
        {
            get; private set;
        }

        public DelegateCommand<object> PreviousLessonCommand
        {
            get; private set;
        }

        public DelegateCommand<object> PauseLessonCommand
        {
            get; private set;
        }

        public DelegateCommand<object> ReloadLessonCommand
        {
            get;
            private set;
        }

        public DelegateCommand<object> SelectLessonCommand
        {
            get;
            set;
        }

        public LessonOptions LessonOptions { get; set; }

        private string selected;

        public string Selected {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged("Selected");
            }
        }

        string lessonText;

        public string LessonText{
            get { return lessonText; }
            set 
            {
                lessonText = value;
                OnPropertyChanged("LessonText");
            }
        }

        private string lessonName;

        public string LessonName
        {
            get { return lessonName; }
            set { lessonName = value; OnPropertyChanged("LessonName"); }
        }

        List<string> lessonsNames;

        bool isTutorDefined;

        public bool IsTutorDefined
        {
            get { return isTutorDefined; }
            set
            {
                isTutorDefined = value;
                // Tutor and user-defined modes both set the navigator to PracticeMode.UD;
                // assigning false leaves the navigator's mode as it was.
                if (value)
                {
                    pNavigator.Mode = PracticeNavigator.PracticeMode.UD;
                }
                OnPropertyChanged("IsTutorDefined");
            }
        }

        bool isMachineGenerated;

        public bool IsMachineGenerated
        {
            get { return isMachineGenerated; }
            set
            {
                isMachineGenerated = value;
                if (value)
                {
                    pNavigator.Mode = PracticeNavigator.PracticeMode.Machine;
                }
                OnPropertyChanged("IsMachineGenerated");
            }
        }

        bool isUserDefined;

        public bool IsUserDefined
        {
            get { 
                return isUserDefined; 
            }
            set 
            { 
                isUserDefined = value;
                if (value)
                {
                    pNavigator.Mode = PracticeNavigator.PracticeMode.UD;
                }
                OnPropertyChanged("IsUserDefined"); 
            }
        }

        /// <summary>
        /// Read from the navigator on every get, not from the lessonsNames field, so it follows the
        /// navigator's current list.
        /// </summary>
        public List<string> LessonsNames
        {
            get
            {
                return PracticeNavigator.GetNavigator().StudentLessonNames;
            }
        }

        string inputText;

        public string InputText
        {
            get { return inputText; }
            set
            {
                inputText = value;
                // Only the last character of the new value is fed in, so assigning "ab" sends 'b';
                // a null or empty value sends nothing but still raises the notification.
                if (!string.IsNullOrEmpty(value))
                {
                    InputKey(value[value.Length-1]);
                }
                OnPropertyChanged("InputText");
            }
        }

        bool isRunning;

        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; OnPropertyChanged("IsRunning"); }
        }

        /// <summary>
        /// Counts timer ticks since the last key; InputKey resets it, and Timer_Elapsed resets it
        /// when it pauses.
        /// </summary>
        int timerCount;

        public PracticeViewModel()
        {
            Settings = Options.GetSettings();

            LessonOptions = new LessonOptions();
            runner = new LessonManager();

            PracticeNavigator.OnLessonNamesChanged += PracticeNavigator_OnLessonNamesChanged; 

            timer.Interval = 1000.0;
            timer.Elapsed += Timer_Elapsed;

            // These are created and handed to the runner before any lesson loads, because
            // NavigateCurrentLesson at the end of the constructor already drives the runner.
            PreviousLessonStatistics = new LessonStatistics();
            LessonStatistics = new LessonStatistics();
            CurrentStatistics = new LessonStatistics();
            AverageStatistics = new LessonAverageStatistics();

            runner.AverageStatistics = AverageStatistics;
            runner.CurrentStats = CurrentStatistics;
            runner.PreviousLessonStats = PreviousLessonStatistics;
            runner.LessonStats = LessonStatistics;

            // Only LessonOptions' flags are set here, and a mode outside these three sets none.
            // The view model's own IsUserDefined and IsMachineGenerated stay false, and PrevCanExe
            // reads those.
            switch (Settings.LessonMode)
            {
                case LessonMode.UserDefined:
                    LessonOptions.IsUserDefined = true;
                    break;
                case LessonMode.MachineGenerated:
                    LessonOptions.IsMachineGenerated = true;
                    break;
                case LessonMode.TutorLessons:
                    LessonOptions.IsTutorDefined = true;
                    break;
            }

            NextLessonCommand = new DelegateCommand<object>(NavigateNextPractice, x => true);
            PreviousLessonCommand = new DelegateCommand<object>(NavigatePreviousPractice, PrevCanExe);

            // Can run only while a lesson name is selected. SelectCommandExecute clears Selected,
            // so the view clears its selection too.
            SelectLessonCommand = new DelegateCommand<object>(SelectCommandExecute, x => selected != null); 

            PauseLessonCommand = new DelegateCommand<object>(PauseResumeLessonCommand, x => true);
            // The label starts out matching the runner's paused state, and from then on
            // PauseResumeLessonCommand branches on the label alone.
            PauseLessonCommand.Label = runner.IsPaused ? "Resume" : "Pause";
            ReloadLessonCommand = new DelegateCommand<object>(ReloadLesson, x=>true);

            lessonsNames = pNavigator.StudentLessonNames;

            // The first lesson loads before OnFinished is subscribed, so an OnFinished raised
            // during this load does not reach Runner_OnFinished.
            this.NavigateCurrentLesson();
            runner.OnFinished += Runner_OnFinished;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // With a one-second interval, five ticks without a key (timerCount 1 to 5) reach the
            // pause, and InputKey's reset to 0 restarts the count.
            timerCount++;
            if (timerCount > 4)
            {
                timerCount = 0;
                // Runs PauseResumeLessonCommand; with the label at Pause, this pauses the runner,
                // flips the label to Resume and stops the timer.
                PauseLessonCommand.Execute(null);
                timer.Stop();
            }
        }

        void PracticeNavigator_OnLessonNamesChanged()
        {
            // Progress is saved before listeners hear of the new names.
            SaveLessonProgress();
            if (LessonsNamesChanged != null)
            {
                LessonsNamesChanged();
            }
        }

        void Runner_OnFinished()
        {
            if (LessonFinished != null)
            {
                LessonFinished();
            }

            // With IsRunning false, the next key restarts the timer through InputKey.
            IsRunning = false;
        }

        bool PrevCanExe(object o)
        {
            // Previous is disabled in machine mode, enabled in user-defined mode, and disabled
            // otherwise, which includes tutor mode.
            if (IsMachineGenerated)
            {
                return false;
            }

            if (IsUserDefined)
            {
                return true;
            }
            return false;
        }

        private void PauseResumeLessonCommand()
        {
            // Resume on the label means the session is paused. This branch resumes, calling
            // runner.Resume only if the runner reports paused, and restarts the idle timer.
            if (PauseLessonCommand.Label == "Resume")
            {
                if (runner.IsPaused)
                {
                    runner.Resume();
                }
                PauseLessonCommand.Label = "Pause";
                IsRunning = true;
                timer.Start();
            }
            else 
            {
                runner.Pause();
                PauseLessonCommand.Label = "Resume";
                timer.Stop();
                IsRunning = false;
            }
        }

        private void SelectCommandExecute()
        {
            // The selected name is read here, before Selected is cleared below.
            lesson = pNavigator.QueryStudentPractice(selected);
            Selected = null;
            this.ChangeLesson();
        }

        private void NavigatePreviousPractice()
        {            
            lesson = pNavigator.NavigatePrevLesson();
            this.ChangeLesson();
        }

        private void NavigateNextPractice()
        {
            lesson = pNavigator.NavigateNextLesson();
            this.ChangeLesson();
        }

        private void NavigateCurrentPractice()
        {
            lesson = pNavigator.NavigateCurrentLesson();
            this.ChangeLesson();
        }

        private void NavigateCurrentLesson()
        {
            lesson = pNavigator.NavigateCurrentLesson();
            this.ChangeLesson();
        }

        public void SaveLessonProgress()
        {
            // The runner's lesson is finished first, then the navigator saves;
            // PracticeNavigator_OnLessonNamesChanged relies on this before notifying.
            runner.FinishLesson();
            pNavigator.Save();
        }

        public static void ResetNavigator()
        {
            pNavigator.ResetNavigator();
        }

        private void ReloadLesson()
        {
            this.Stop();
            // The same lesson object is reloaded after runner.Stop. The bound text and name are
            // blanked and then set again by ChangeLesson, so the view gets both notifications.
            LessonText = LessonName = string.Empty;
            this.ChangeLesson();
        }

        private void ChangeLesson()
        {
            // The runner gets the lesson first, then the timer stops and FinishLesson runs, and
            // only after that do the bound text and name update.
            runner.Lesson = this.lesson;
            IsRunning = false;
            timer.Stop();
            runner.FinishLesson();

            LessonText = lesson.LessonText;
            LessonName = lesson.Name;

            if (LessonChanged != null)
            {
                LessonChanged(lesson.Name, lesson.LessonText);
            }
        }

        private void Stop()
        {
            runner.Stop();
            IsRunning = false;
            timer.Stop();
        }

        public void InputKey(char key)
        {
            // The first key of a session starts the idle timer.
            if (!IsRunning)
            {
                timer.Start();
                IsRunning = true;
            }
            // Typing while paused resumes through the command before the key reaches the runner.
            if (PauseLessonCommand.Label == "Resume")
            {
                PauseLessonCommand.Execute(null);
            }
            runner.ProcessPressedKey(key);
            // Every key resets the idle count, so the pause fires only after five quiet ticks.
            timerCount = 0;
        }

        public LessonStatistics CurrentStatistics
        {
            get; set;
        }

        public LessonStatistics LessonStatistics
        {
            get; set;
        }

        public LessonStatistics PreviousLessonStatistics
        {
            get; set;
        }

        public LessonAverageStatistics AverageStatistics
        {
            get; set;
        }
    }
}
