using System.ComponentModel;

namespace T3ViewModels
{
    /// <summary>
    /// Base of every view model: tells bindings which property changed.
    /// </summary>
    public class VMBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
