/*
 * Wraps delegates as a WPF command that views can bind to, with an optional predicate deciding
 * when it is available and a Label that raises PropertyChanged when set, so bound button text
 * updates. Which constructor is used decides whether the command holds a typed action or a
 * parameterless one, and Execute picks between them by the parameter and by which action is
 * present. CanExecuteChanged forwards to CommandManager.RequerySuggested, so WPF re-queries
 * availability when it suggests it.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace T3ViewModels
{
    public class DelegateCommand<T> : ICommand, INotifyPropertyChanged
    {   
        private String label;
        private readonly Action<T> execute;
        private readonly Action executeParamLess;
        private readonly Predicate<T> canExecute;
                
        public event PropertyChangedEventHandler PropertyChanged;                
        public String Label
        {
            get { return this.label;}
            set { 
                this.label = value;
                if(PropertyChanged != null)
                    PropertyChanged(this,new PropertyChangedEventArgs("Label"));
                }
        }
        
        public DelegateCommand(Action<T> execute) : this(execute, null)
        {
        }

        public DelegateCommand(Action<T> execute, Predicate<T> canExecute)
        {
            this.canExecute = canExecute;
            this.execute = execute;
        }

        /// <summary>
        /// The view models here pass argument-less methods, which bind to this overload, so the
        /// typed action stays null and Execute runs the parameterless action whatever parameter
        /// arrives.
        /// </summary>
        public DelegateCommand(Action execute, Predicate<T> canExecute)
        {
            this.canExecute = canExecute;
            this.executeParamLess = execute;
        }

        public bool CanExecute(object parameter)
        {
            // A null predicate means always available. For a reference-type T a null parameter
            // casts to null and reaches the predicate; a parameter of another type makes the cast
            // throw.
            return canExecute == null || canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            // A null parameter, or a command built with the parameterless action, calls only the
            // parameterless action; a non-null parameter calls the typed action.
            if (parameter == null || execute == null)
            {
                if (executeParamLess != null)
                    executeParamLess();
            }
            else
            {
                execute((T)parameter);
            }
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
