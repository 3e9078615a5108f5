/*
 * Drives a typing lesson: it gets lessons from the shared LessonNavigator, hands each to a
 * LessonManager that processes the pressed keys, and exposes the text, the next character to type
 * and the statistics to the view. The constructor connects the runner to four statistics objects,
 * mirrors the saved lesson mode into LessonOptions, builds the commands and loads the current
 * lesson. Typing reaches InputKey through InputText, which starts the lesson and a one-second
 * timer that pauses it once about five seconds pass without a key. Every navigation path ends in
 * ChangeLesson, which resets the running state.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using T3Models;

namespace T3ViewModels
{
    public class LessonViewModel : VMBase
    {
        public event Action<String, String> LessonChanged;
        public event Action LessonFinished;
        private LessonManager runner;
        private Lesson lesson = new Lesson();
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so the pause it triggers
        /// and the property changes that follow run off the UI thread.
        /// </summary>
        private Timer timer = new Timer();
        /// <summary>
        /// Static and fetched once, when the type is first used, so every instance shares it;
        /// LessonsNames instead calls GetNavigator on each get.
        /// </summary>
        private static LessonNavigator navigator = LessonNavigator.GetNavigator();

        private string lessonText;
        private string selected;
        private string lessonName;
        private List<string> lessonsNames;
        private bool isStopped;
        private bool isRunning;
        private string inputText;
        private Char highlighted;
        private int timerCount;

        public event Action LessonsNamesChanged;

        public Options Settings { get; set; }

        public DelegateCommand<object> NextLessonCommand { get; private set; }
        public DelegateCommand<object> PreviousLessonCommand { get; private set; }
        public DelegateCommand<object> PauseLessonCommand { get; private set; }
        public DelegateCommand<object> ReloadLessonCommand { get; private set; }
        public DelegateCommand<object> SelectLessonCommand { get; set; }
        public LessonOptions LessonOptions { get; set; }

        public string Selected 
        {
            get { return selected; }
            set 
            { 
                selected = value;
                this.OnPropertyChanged("Selected");
            }
        }

        public string LessonText 
        {
            get { return lessonText; }
            set 
            { 
                lessonText = value;
                this.OnPropertyChanged("LessonText");
            }
        }

        public string LessonName 
        {
            get { return lessonName; }
            set 
            {
                lessonName = value;
                this.OnPropertyChanged("LessonName");
            }
        }
        
        public List<string> LessonsNames 
        {
            get { return LessonNavigator.GetNavigator().StudentLessonNames; }
        }

        public string InputText 
        {
            get { return inputText; }
            set 
            { 
                inputText = value;
                
                // Only the last character of the new text is treated as the pressed key, so the
                // view has to set the whole text after each keystroke; pasting "abc" sends only
                // 'c', and empty or null text sends nothing.
                if (!String.IsNullOrEmpty(value))
                    InputKey(value[value.Length - 1]);
                this.OnPropertyChanged("InputText");
            }
        }

        public bool IsRunning 
        {
            get { return isRunning; }
            set 
            { 
                isRunning = value;
                // Setting IsRunning true also sets IsStopped true if it wasn't, going through the
                // property so the view is notified; setting it false leaves IsStopped unchanged.
                if (!isStopped && value)
                    IsStopped = true;
                this.OnPropertyChanged("IsRunning");
            }
        }
        
        public bool IsStopped 
        {
            get { return isStopped; }
            set 
            { 
                isStopped = value;
                this.OnPropertyChanged("IsStopped");
            }
        }

        public LessonStatistics CurrentStatistics { get; set; }
        public LessonStatistics LessonStatistics { get;set;} 
        public LessonStatistics PreviousLessonStatistics {get;set;}
        public LessonAverageStatistics AverageStatistics { get; set; }

        public char Highlighted 
        {
            get { return highlighted; }
            set 
            { 
                highlighted = value;
                this.OnPropertyChanged("Highlighted");
            }
        }

        public static void ResetNavigator()
        {
            navigator.ResetNavigator();
        }

        /// <summary>
        /// Saves the navigator state before telling the runner to finish the lesson.
        /// </summary>
        public void SaveLessonProgress()
        {
            navigator.Save();
            runner.FinishLesson();
            
        }
        
        public LessonViewModel()
        {
            Settings =  Options.GetSettings();
            LessonOptions = new LessonOptions();
            runner = new LessonManager();
            // OnLessonNamesChanged is a static event, so this instance stays subscribed for the
            // life of the process; each change saves progress before LessonsNamesChanged is
            // forwarded.
            LessonNavigator.OnLessonNamesChanged += new Action(LessonNavigator_OnLessonNamesChanged);
            // One-second ticks, counted in Timer_Elapsed to detect idle typing.
            timer.Interval = 1000;
            timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
                        
            PreviousLessonStatistics = new LessonStatistics
            {   Speed = 0,
                CPMSpeed = 0,
                Accuracy = 0,
                TrueAccuracy = 0,
                Strokes = 0,
                Progress = 0,
                LessonLength = 0,
                CorrectedErrors = 0,
                Errors = 0,
                TotalErrors = 0
            };

            LessonStatistics = new LessonStatistics();

            CurrentStatistics = new LessonStatistics();
            
            AverageStatistics = new LessonAverageStatistics
            {
               AverageAccuracy = 0,
               AverageCPMSpeed = 0,
               AverageSpeed = 0,
               AverageTrueAccuracy = 0,
               TotalErrors = 0,
               TotalStrokes = 0,
               TotalUncorrectedErrors = 0
            };
           
            // The runner receives these instances; any value set on their properties raises
            // PropertyChanged for the bound view.
            runner.AverageStatistics = AverageStatistics;
            runner.CurrentStats = CurrentStatistics;
            runner.PreviousLessonStats = PreviousLessonStatistics;
            runner.LessonStats = LessonStatistics;

            // Mirrors the stored mode into LessonOptions; a mode outside these three cases sets no
            // flag.
            switch (Settings.LessonMode)
            {
                case LessonMode.UserDefined :
                    LessonOptions.IsUserDefined = true;
                    break;
                case LessonMode.MachineGenerated :
                    LessonOptions.IsMachineGenerated = true;
                    break;
                case LessonMode.TutorLessons :
                    LessonOptions.IsTutorDefined = true;
                    break;
            }

            // Going forward is gated by LessonNavigator.CanGoFoward alone; going back is also
            // refused in machine-generated mode, through PrevCanExe.
            NextLessonCommand = new DelegateCommand<object>(this.NavigateNextLesson, LessonNavigator.CanGoFoward);
            PreviousLessonCommand = new DelegateCommand<Object>(this.NavigatePreviousLesson, this.PrevCanExe);
            // Enabled only while something is selected; SelectCommandExecute clears the selection,
            // which disables the command until the next pick.
            SelectLessonCommand = new DelegateCommand<object>(this.SelectCommandExecute, (x) => selected != null);
            PauseLessonCommand = new DelegateCommand<object>(PauseResumeLessonCommand, (x) => true);
            // The label also serves as the pause state: PauseResumeLessonCommand and InputKey
            // compare it with "Resume", so these strings and those checks must change together.
            PauseLessonCommand.Label = runner.IsPaused ? "Resume" : "Pause";
            ReloadLessonCommand = new DelegateCommand<object>(this.ReloadLesson, (x) => true);
            this.lessonsNames = LessonViewModel.navigator.StudentLessonNames;
            // The first lesson is loaded before Runner_OnFinished is subscribed, so an OnFinished
            // raised during that first ChangeLesson doesn't reach it.
            NavigateCurrentLesson();
            runner.OnFinished += new Action(Runner_OnFinished);
        }

        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timerCount++;
            // Counts ticks since the last key, which InputKey resets to zero; about five seconds
            // without typing brings the count to 5, which is above 4, so the lesson pauses and the
            // timer stops.
            if(timerCount > 4)
            {
                // A null parameter makes DelegateCommand run the parameterless
                // PauseResumeLessonCommand; with the label at "Pause" that pauses the runner and
                // switches the label to "Resume".
                PauseLessonCommand.Execute(null);
                timer.Stop();
                timerCount = 0;
            }
        }

        void LessonNavigator_OnLessonNamesChanged()
        {
            SaveLessonProgress();
            if(LessonsNamesChanged !=null)
                LessonsNamesChanged();
        }

        void Runner_OnFinished()
        {
            if(LessonFinished != null)
                LessonFinished();

            // Cleared after the LessonFinished handlers run, so they still see IsRunning as true.
            IsRunning = false;
        }

        private bool PrevCanExe(object o)
        {
            if(LessonOptions.IsMachineGenerated)
            {
                return false;
            }
            return LessonNavigator.CanGoBack(null);
        }

        private void PauseResumeLessonCommand()
        {
            // The Resume branch resumes the runner only if it reports being paused, then restarts
            // the timer; the other branch pauses unconditionally and stops the timer.
            if (PauseLessonCommand.Label == "Resume")
            {
                if (runner.IsPaused)
                    runner.Resume();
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
            // The query has to read the selection before the next line clears it.
            lesson = navigator.QueryStudentLesson(selected);
            // Cleared through the property, so the view clears its selection and the same lesson can
            // be chosen again.
            Selected = null;
            this.ChangeLesson();    
        }

        private void NavigatePreviousLesson()
        {
            lesson = navigator.PreviousLesson();
            this.ChangeLesson();
        }
        
        private void NavigateNextLesson()
        {
            lesson = navigator.NextLesson();
            this.ChangeLesson();
        }

        private void NavigateCurrentLesson()
        {
            lesson = navigator.GetCurrentLesson();
            this.ChangeLesson(); 
        }
        
        private void ReloadLesson()
        {
            Stop();
            // Clears the text and name; ChangeLesson then refills them from the same lesson object
            // and hands that lesson to the runner again.
            LessonText = LessonName = string.Empty;
            this.ChangeLesson();
        }
        
        private void ChangeLesson()
        {
            // The runner gets the lesson first, so the NextCharacter read next comes from the new
            // lesson.
            runner.Lesson = lesson;
            Highlighted = runner.NextCharacter;
            // With IsRunning false and the timer stopped, the next key through InputKey starts the
            // new lesson and the idle timer afresh.
            IsRunning = false;
            timer.Stop();
            IsStopped = false;
            runner.FinishLesson();
            LessonText = lesson.LessonText;
            LessonName = lesson.Name;
            if (LessonChanged != null)
                LessonChanged(lesson.Name, lesson.LessonText);
        }

        private  void Stop()
        {
            runner.Stop();
            IsRunning = false;
            timer.Stop();
            IsStopped = false;
        }
        
        public void InputKey(char key)
        {
            // The first key after a lesson change or a pause starts the timer and marks the lesson
            // as running.
            if (!IsRunning)
            {
                timer.Start();
                IsRunning = true;
            }
            // A key pressed while paused resumes first, so typing on its own ends a pause.
            if (PauseLessonCommand.Label == "Resume")
                PauseLessonCommand.Execute(null);
            runner.ProcessPressedKey(key);
            Highlighted = runner.NextCharacter;
            // Every key restarts the idle count that Timer_Elapsed checks.
            timerCount = 0;
        }
    }
}
