/*
 * Deletes the selected student lesson through DeleteLessonCommand, enabled only while a lesson is
 * selected, then removes its name from the editor's and navigator's lists and raises
 * OnDeletedSuccessfully.
 */
using System;
using System.Linq;
using T3Models;

namespace T3ViewModels
{
    public class LessonEraser : LessonEditBase
    {
        public DelegateCommand<object> DeleteLessonCommand { get; set; }
        public event Action OnDeletedSuccessfully;
        public LessonEraser():base()
        {
            DeleteLessonCommand = new DelegateCommand<object>(Execute, (o) => !String.IsNullOrEmpty(Selected));
        }

        private void Execute()
        {
            Lesson.DeleteLesson(Selected);
            // Builds a new list without the deleted name and assigns that one list to both this
            // editor and the navigator.
            LessonsNames = LessonNavigator.GetNavigator().StudentLessonNames = LessonsNames.Where(n => n != Selected).ToList();
            LessonNavigator.GetNavigator().StudentLessonNames = this.LessonsNames;
            if (OnDeletedSuccessfully != null)
                OnDeletedSuccessfully();
        }
    }
}
