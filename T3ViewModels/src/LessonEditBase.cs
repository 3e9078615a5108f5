using System;
using System.Collections.Generic;
using System.Linq;
using T3Models;

namespace T3ViewModels
{
    /// <summary>
    /// Shared state for the lesson create, edit and delete screens: the selection, the edit fields
    /// and the student's lesson names.
    /// </summary>
    public class LessonEditBase : VMBase
    {
        private String selected;
        public String Selected 
        { 
            get { return selected; }
            set 
            {
                selected = value;
                // LessonExist is checked against the lesson navigator's names even in practice
                // subclasses, and it raises no change notification.
                LessonExist = LessonNavigator.GetNavigator().StudentLessonNames.Contains(value);
                this.OnPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// Plain auto-property, so bindings are not told when it changes.
        /// </summary>
        public bool LessonExist { get; set; }
        
        private string name;
        public string LessonName 
        {
            get { return name; }
            set 
            { 
                name = value;
                this.OnPropertyChanged("LessonName");
            }
        }

        private String lessonText;
        public String LessonText 
        {
            get { return lessonText; }
            set
            {
                lessonText = value;
                this.OnPropertyChanged("LessonText");
            }
        }

        public event Action OnLessonNamesChanged;
        
        private List<string> lessonNames;        
        public List<String> LessonsNames 
        {
            get { return lessonNames; }
            set
            {
                // The setter raises OnLessonNamesChanged as well, so one lesson-names reload fires
                // that event twice. The practice editors reload through this setter alone.
                lessonNames = value;
                if(OnLessonNamesChanged != null)
                    OnLessonNamesChanged();
                this.OnPropertyChanged("LessonsNames");
            }
        }

        public LessonEditBase()
        {
            LessonsNames = LessonNavigator.GetNavigator().StudentLessonNames;
            // Static event: every editor instance stays subscribed and alive for the life of the
            // process. The practice editors swap it for the practice navigator's event.
            LessonNavigator.OnLessonNamesChanged += new Action(LessonNavigator_OnLessonNamesChanged);
        }

        protected void LessonNavigator_OnLessonNamesChanged()
        {
            if (OnLessonNamesChanged != null)
                OnLessonNamesChanged();
            LessonsNames = LessonNavigator.GetNavigator().StudentLessonNames;
        }
    }
}
