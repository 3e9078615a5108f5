using System;
using System.Windows;
using CareTaker;

namespace CalviVel
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Raised once a PracticeCreator has shrunk itself away after a save, so that whatever
        /// hosts it can bring a fresh one back.
        /// </summary>
        public static event Action OnShrinked;

        public static void RaiseOnShrinkedEvent()
        {
            OnShrinked?.Invoke();
        }

        /// <summary>
        /// Runs before the login window opens, so the data folder has its database and dictionary.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Checker.ReWriteMissingResources();
        }
    }
}
