using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace T3Models
{
    /// <summary>
    /// Holds the application settings of the current student.
    /// </summary>
    [Serializable]
    public class Options
    {
        /// <summary>
        /// The path is fixed once, when the class is first touched, so Student.CurrentStudent must
        /// already be set by then; a later change of student keeps writing to the first student's
        /// file.
        /// </summary>
        private static string serPath = Path.Combine(DataConnection.DataFolder, Student.CurrentStudent.Username + "Settings.dat");
       

        /// <summary>
        /// This event is fired once the settings are loaded from disk.
        /// </summary>
        public static event Action OnSettingsLoaded;

        /// <summary>
        /// Gets fired once settings changed
        /// </summary>
        public static event Action<string> OnSettingChanged;

        /// <summary>
        /// Gets or Sets whether this settings is the apps default settings or
        /// a user configured ones.
        /// </summary>
        public bool IsUserConfig
        {
            get { return isUserConfiguration; }
            set
            {
                isUserConfiguration = value;
                SettingChanged("IsUserConfig");
            }
        }

        private bool sound;
        private bool isUserConfiguration;
        private double lesWid;
        private double lesHei;
        private double lesFSize;
        private int lessonLength;
        private int wordLength;
        private string theme;
        private LessonMode mode;
        private GenerationBase gBase;
      
        
        /// <summary>
        /// Singleton instance; it stays null until GetSettings or LoadSettings runs.
        /// </summary>
        private static Options settings;

        public bool SoundOn
        {
            get { return sound; }
            set { sound = value; SettingChanged("SoundOn"); }
        }        

        /// <summary>
        /// Gets or Sets the width of the lesson window frame. To be applied to the window
        /// upon opening
        /// </summary>
        public double LessonWindowWidth
        {
            get { return lesWid; }
            set { lesWid = value; SettingChanged("LessonWindowWidth"); }
        }


        /// <summary>
        /// Gets or Sets the height of the lesson window frame. To be applied to the window
        /// upon opening
        /// </summary>
        public double LessonWindowHeight
        {
            get { return lesHei; }
            set { lesHei = value; SettingChanged("LessonWindowHeight"); }
        }


        /// <summary>
        /// Gets or Sets the font size of the lesson window frame. To be applied to the window
        /// upon opening
        /// </summary>
        public double LessonFontSize
        {
            get { return lesFSize; }
            set { lesFSize = value; SettingChanged("LessonFontSize"); }
        }


        /// <summary>
        /// Gets or sets the application Theme.
        /// </summary>
        public string Theme
        {
            get { return theme; }
            set { theme = value; SettingChanged("Theme"); }
        }


        /// <summary>
        /// Gets or Sets the lesson origin mode.
        /// </summary>
        public LessonMode LessonMode
        {
            get { return mode; }
            set { mode = value; SettingChanged("LessonMode"); }
        }


        /// <summary>
        /// Gets or sets the generation base for automatically generated lessons
        /// </summary>
        public GenerationBase GenerationBase
        {
            get { return gBase; }
            set { gBase = value; SettingChanged("GenerationBase"); }
        }

        /// <summary>
        /// Gets or sets the maximum length of an automatically generated lesson.
        /// </summary>
        public int LessonLength
        {
            get { return lessonLength; }
            set { lessonLength = value; SettingChanged("MaxLessonLength"); }
        }


        /// <summary>
        /// Gets or sets the maximum length of the a word in automatically generated lesson
        /// </summary>
        public int WordLength
        {
            get { return wordLength; }
            set { wordLength = value; SettingChanged("MaxWordLength"); }
        }


        private Options()
        {
            LoadDefaults();
        }


        /// <summary>
        /// This is invoked to inform the OnSettingChanged listeners that a setting paramter
        /// has changed.
        /// </summary>
        /// <param name="settingProp">
        /// Property that has changed.
        /// </param>
        private void SettingChanged(string settingProp)
        {
            if (OnSettingChanged != null)
            {
                OnSettingChanged(settingProp);
            }
        }


        /// <summary>
        /// Loads the default settings of the application.
        /// </summary>
        private void LoadDefaults()
        {
            SoundOn = true;
            // A null theme stands for "not chosen", so listeners must accept null here.
            this.Theme = null;
            this.LessonMode = LessonMode.UserDefined;
            
        }



        /// <summary>
        /// Gets a previously initialized settings listener instance.
        /// If the singleton doesnt exists yet, Settings loads any cached 
        /// and if there's none the application loads its default settings.
        /// </summary>
        /// <returns>
        /// A singleton Options listener.
        /// </returns>
        public static Options GetSettings()
        {
            // Lazy load: the first caller pays for the disk read, and later callers share the same
            // instance.
            if (settings == null)
                LoadSettings();

            return settings;
        }



        /// <summary>
        /// Saves the users custom settings.
        /// </summary>
        public static void SaveSettings()
        {
            // FileMode.Create truncates an existing file, and FileShare.None keeps other readers
            // out while it is written. A null singleton is serialized as is, so GetSettings should
            // have run first.
            BinaryFormatter bf = new BinaryFormatter();
            using (Stream fileStream = new FileStream(serPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                bf.Serialize(fileStream, settings);
            }
        }


        /// <summary>
        /// Loads user custom setting and raises the 
        /// "settings loaded" event.
        /// </summary>
        public static bool LoadSettings()
        {
            // A fresh default instance is installed before the file is read, so a missing or
            // unreadable file still leaves usable defaults in place.
            settings = new Options();
            // With no file, false is returned and OnSettingsLoaded is not raised.
            if (!File.Exists(serPath))
                return false;
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder rejects any type from outside this assembly before it is built, so a
                // tampered file ends in the catch below instead of creating foreign objects.
                bf.Binder = new OptionsBinder();
                using (Stream fileStream = File.OpenRead(serPath))
                {
                    Options opts = (Options)bf.Deserialize(fileStream);
                    // Copying field by field into the new instance raises OnSettingChanged for
                    // each value.
                    settings.GenerationBase = opts.gBase;
                    settings.LessonLength = opts.LessonLength;
                    settings.LessonMode = opts.LessonMode;
                    settings.SoundOn = opts.sound;
                    settings.Theme = opts.theme;
                    settings.WordLength = opts.wordLength;
                    settings.LessonWindowHeight = opts.LessonWindowHeight;
                    settings.LessonWindowWidth = opts.LessonWindowWidth;
                    settings.LessonFontSize = opts.LessonFontSize;
                    settings.IsUserConfig = opts.IsUserConfig;
                    
                }
            }
            catch
            {
                return false;
            }
            if (OnSettingsLoaded != null)
                OnSettingsLoaded();

            return true;
        }


        /// <summary>
        /// Only lets the settings file resolve types of this assembly.
        /// </summary>
        private sealed class OptionsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Assembly own = typeof(Options).Assembly;
                Type type = null;
                // Only the simple assembly name is compared, so version or key changes of this
                // assembly still bind; every other assembly is refused.
                if (assemblyName != null && new AssemblyName(assemblyName).Name == own.GetName().Name)
                    type = own.GetType(typeName);
                // Unknown names throw instead of returning null, so the formatter cannot fall back
                // to its own type lookup.
                if (type == null)
                    throw new SerializationException("Unexpected type in settings file: " + typeName);
                return type;
            }
        }
        
    }
}
