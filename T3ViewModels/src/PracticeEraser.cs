/*
 * Deletes the selected practice through DeleteLessonCommand, working like LessonEraser but against
 * Practice and the names held by PracticeNavigator. The constructor replaces the student lesson
 * names loaded by the base class with the practice names and switches which navigator's change
 * event reloads them.
 */
using System;
using System.Linq;
using T3Models;

namespace T3ViewModels
{
    public class PracticeEraser : LessonEditBase
    {
        public DelegateCommand<object> DeleteLessonCommand { get; set; }
        public event Action OnDeletedSuccessfully;
        public PracticeEraser() : base()
        {
            DeleteLessonCommand = new DelegateCommand<object>(Execute, (o) => !String.IsNullOrEmpty(Selected));
            // Replaces the lesson names loaded by the base constructor, and reloads the practice
            // names whenever the practice navigator says they changed.
            LessonsNames = PracticeNavigator.GetNavigator().StudentLessonNames;
            // Unhooks the base class handler so that student lesson changes no longer overwrite
            // the practice list; the lambda subscribed next is never stored, so it can't be
            // removed later and keeps this instance referenced by the static event.
            LessonNavigator.OnLessonNamesChanged -= LessonNavigator_OnLessonNamesChanged;
            PracticeNavigator.OnLessonNamesChanged += () => LessonsNames = PracticeNavigator.GetNavigator().StudentLessonNames;
        }

        private void Execute()
        {
            Practice.DeleteLesson(Selected);
            // Builds a new list without the deleted name and assigns that one list to both this
            // editor and the practice navigator.
            LessonsNames = PracticeNavigator.GetNavigator().StudentLessonNames = LessonsNames.Where(n => n != Selected).ToList();
            PracticeNavigator.GetNavigator().StudentLessonNames = this.LessonsNames;
            if (OnDeletedSuccessfully != null)
                OnDeletedSuccessfully();
        }
    }
}
