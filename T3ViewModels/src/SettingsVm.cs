/*
 * Exposes the shared Options settings for binding. SaveSettings and LoadSettings delegate to
 * Options, SoundOn reads and writes the object from Options.GetSettings, and each change Options
 * reports is raised again as PropertyChanged.
 */
using T3Models;

namespace T3ViewModels
{
    public class SettingsVm : VMBase
    {
        public static void SaveSettings() 
        {
            Options.SaveSettings();
        }

        public static void LoadSettings() 
        {
            Options.LoadSettings();
        }

        public bool SoundOn
        {
            get { return T3Models.Options.GetSettings().SoundOn; }
            set 
            {
                T3Models.Options.GetSettings().SoundOn = value;
            }
        }

        public SettingsVm()
        {
            Options.OnSettingChanged += Settings_OnSettingChanged;
        }

        /// <summary>
        /// The reported setting name is passed straight through as the property name.
        /// </summary>
        private void Settings_OnSettingChanged(string obj)
        {
            OnPropertyChanged(obj);
        }
    }
}
