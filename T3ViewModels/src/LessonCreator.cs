/*
 * Creates a new student lesson from the LessonName and LessonText held in the inherited editor
 * state, through CreateNewLessonCommand or through Create. A name already in LessonsNames is
 * reported through OnLessonCreateFailed; otherwise the lesson is created, its name appended to the
 * navigator's list, the navigator's names-changed event raised and OnLessonCreated fired.
 */
using System;
using System.Linq;
using T3Models;

namespace T3ViewModels
{
    public class LessonCreator : LessonEditBase
    {
        public DelegateCommand<object> CreateNewLessonCommand { get; set; }
        public event Action<string> OnLessonCreateFailed;
        public event Action OnLessonCreated;
                
        public LessonCreator()
            : base()
        {
            // The argument-less Execute binds to the parameterless action, so the command ignores
            // its parameter; the predicate keeps it always enabled.
            CreateNewLessonCommand = new DelegateCommand<object>(Execute, (x) => true);
        }

        private void Execute()
        {
            // List.Contains compares exactly and case-sensitively. With no OnLessonCreateFailed
            // handler a duplicate name falls through both branches and nothing is created.
            if (LessonsNames.Contains(LessonName))
            {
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
                    Lesson.CreateLesson(LessonName, LessonText);
                    // The list is changed in place before the event is raised, so handlers that
                    // reload the names see the new one.
                    LessonNavigator.GetNavigator().StudentLessonNames.Add(LessonName);
                    LessonNavigator.RaiseLessonNamesChangedEvent();
                    if (this.OnLessonCreated != null)
                        this.OnLessonCreated();
                }
                catch (Exception e)
                {
                    // Any exception from creating or registering the lesson is passed on only as
                    // its message.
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
