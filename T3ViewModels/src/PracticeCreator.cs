using System;
using System.Linq;
using T3Models;

namespace T3ViewModels
{
    /// <summary>
    /// Same flow as LessonCreator, but stores through Practice and PracticeNavigator.
    /// </summary>
    public class PracticeCreator : LessonEditBase
    {
        public DelegateCommand<object> CreateNewLessonCommand { get; set; }
        public event Action<string> OnLessonCreateFailed;
        public event Action OnLessonCreated;

        public PracticeCreator()
            : base()
        {
            CreateNewLessonCommand = new DelegateCommand<object>(Execute, (x) => true);
            // Replaces the lesson names loaded by the base constructor, so a new name is checked
            // against the practices, and reloads them whenever the practice navigator says they
            // changed.
            LessonsNames = PracticeNavigator.GetNavigator().StudentLessonNames;
            LessonNavigator.OnLessonNamesChanged -= LessonNavigator_OnLessonNamesChanged;
            PracticeNavigator.OnLessonNamesChanged += () => LessonsNames = PracticeNavigator.GetNavigator().StudentLessonNames;
        }

        private void Execute()
        {
            // LessonsNames is the practice navigator's list, so this duplicate check is made
            // against practice names.
            if (LessonsNames.Contains(LessonName))
            {
                // With no failure handler attached, a duplicate name is silently ignored.
                if (this.OnLessonCreateFailed != null)
                {
                    this.OnLessonCreateFailed("Lesson name already exists. Please specify another name.");
                    return;
                }
            }
            else
            {
                try
                {
                    Practice.CreateLesson(LessonName, LessonText);
                    PracticeNavigator.GetNavigator().StudentLessonNames.Add(LessonName);
                    PracticeNavigator.RaiseLessonNamesChangedEvent();
                    if (this.OnLessonCreated != null)
                        this.OnLessonCreated();
                }
                catch (Exception e)
                {
                    if (this.OnLessonCreateFailed != null)
                        this.OnLessonCreateFailed(e.Message);
                }
            }
        }

        public void Create(String name, String lessonText)
        {
            LessonName = name;
            LessonText = lessonText;
            Execute();
        }
    }
}
