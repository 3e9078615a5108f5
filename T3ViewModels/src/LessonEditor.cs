/*
 * Loads an existing student lesson into the editor and saves changes to it. SelectEditCommand
 * copies the selected lesson's text and name into LessonText and LessonName; SaveEditCommand
 * writes them back through Lesson.EditLesson and is enabled only while both are non-empty.
 */
using System;
using T3Models;

namespace T3ViewModels
{
    public class LessonEditor : LessonEditBase
    {
        public DelegateCommand<object> SelectEditCommand { get; set; }
        public DelegateCommand<object> SaveEditCommand { get; set; }
        public DelegateCommand<object> EditLessonCommand { get; set; }
        
        public LessonEditor()
            : base()
        {
            SelectEditCommand = new DelegateCommand<object>(SelectEditCommandExecute, (o) => !String.IsNullOrEmpty(Selected));
            SaveEditCommand = new DelegateCommand<object>(SaveEditCommandExecute, SaveEditCommandCanExecute);
        }
                        
        private bool SaveEditCommandCanExecute(Object obj)
        {
            return !String.IsNullOrEmpty(LessonText) && !String.IsNullOrEmpty(LessonName);
        }
        
        private void SelectEditCommandExecute()
        {
            // The command's predicate guarantees Selected is neither null nor empty when this
            // runs.
            LessonText = LessonNavigator.GetNavigator().QueryStudentLesson(Selected).LessonText;
            LessonName = Selected;
        }

        private void SaveEditCommandExecute()
        {
            // Saves under LessonName, the lesson that was loaded, even when another lesson has been
            // selected since.
            Lesson.EditLesson(LessonName, LessonText);
        }
    }
}
