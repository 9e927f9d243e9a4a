// Stand-in for the maker's MTControls library: a command that relays to delegates.
using System;
using System.Windows.Input;

namespace MTControls.Helpers
{
    /// <summary>
    /// A command that relays to an execute delegate and a can-execute delegate.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>Runs the execute delegate; the controls that run the command ask <see cref="CanExecute"/> first, the program's own calls do not.</summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
