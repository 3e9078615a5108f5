/*
 * Maps option choices made in the view onto the settings object returned by Options.GetSettings.
 * GenerationBase turns a display string into a model enum value, each of the three mode flags sets
 * Settings.LessonMode when switched on, and IsUserConfig and SoundOn read and write Settings
 * directly.
 */
using T3Models;

namespace T3ViewModels
{
    public class LessonOptions:VMBase
    {
        private Options Settings { get; set; }
        
        private string generationBase;
        public string GenerationBase 
        {
            get { return generationBase; }
            set 
            { 
                generationBase = value;
                // Only the four listed strings change Settings; any other value, null included, is
                // kept for the getter but leaves the setting as it was. For example "Least
                // Accurate" selects LeastAccurate and "Any" selects Random. No PropertyChanged is
                // raised here.
                switch (value)
                {
                    case "Slowest" :
                        Settings.GenerationBase = T3Models.GenerationBase.Slowest;
                        break;

                    case "Least Accurate" :
                        Settings.GenerationBase = T3Models.GenerationBase.LeastAccurate;
                        break;

                    case "Any" :
                        Settings.GenerationBase = T3Models.GenerationBase.Random;
                        break;

                    case "Least Entered":
                        Settings.GenerationBase = T3Models.GenerationBase.LeastEntered;
                        break;
                }
            }
        }

        private bool isUserDefined;
        public bool IsUserDefined 
        {
            get { return isUserDefined; }
            set
            {
                isUserDefined = value;
                // Only true changes the mode. Setting false changes nothing in Settings and
                // doesn't clear the other two flags.
                if (value)
                {
                    Settings.LessonMode = LessonMode.UserDefined;
                }

                this.OnPropertyChanged("IsUserDefined");
            }
        }

        public bool IsUserConfig
        {
            get { return Settings.IsUserConfig; }
            set 
            {
                Settings.IsUserConfig = value;
                this.OnPropertyChanged("IsUserConfig");
            }
        }

        private bool isTutorDefined;

        public bool IsTutorDefined 
        {
            get { return isTutorDefined; }
            set
            {
                isTutorDefined = value;
                if (value)
                {
                    Settings.LessonMode = LessonMode.TutorLessons;
                }
                this.OnPropertyChanged("IsTutorDefined");
            }
        }

        private bool isMachineGenerated;

        public bool IsMachineGenerated 
        {
            get { return isMachineGenerated; }
            set 
            { 
                isMachineGenerated = value;
                if (value)
                {
                    Settings.LessonMode = LessonMode.MachineGenerated;
                }
                this.OnPropertyChanged("IsMachineGenerated");
            }
        }

        /// <summary>
        /// Passes straight through to Settings without raising PropertyChanged.
        /// </summary>
        public bool SoundOn 
        {
            get { return Settings.SoundOn; }
            set { Settings.SoundOn = value; }
        }
        
        public LessonOptions()
        {
            // Every setter writes through Settings, so it has to be assigned before any of them
            // runs.
            Settings = Options.GetSettings();
        }
    }
}
