using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MTCommon;

namespace LORRIRIA
{
    /// <summary>
    /// A menu entry: a named command with its parameter and the entries of its submenu.
    /// </summary>
    public class CommandViewModel : NotifyPropertyChangedBase
    {
        private ICommand _command;
        private string _name;
        private ObservableCollection<CommandViewModel> _childCommands = new ObservableCollection<CommandViewModel>();

        public CommandViewModel(ICommand command, string name, object parameter = null)
        {
            _command = command;
            _name = name;
            Parameter = parameter;
        }

        public CommandViewModel(ICommand command, string name, IEnumerable<CommandViewModel> childCommands)
            : this(command, name)
        {
            _childCommands = new ObservableCollection<CommandViewModel>(childCommands);
        }

        public ICommand Command
        {
            get { return _command; }
            set
            {
                _command = value;
                OnPropertyChanged("Command");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The parameter the command is executed with.
        /// </summary>
        public object Parameter { get; }

        public virtual ObservableCollection<CommandViewModel> ChildCommands
        {
            get { return _childCommands; }
            set
            {
                _childCommands = value;
                OnPropertyChanged("ChildCommands");
            }
        }
    }

    /// <summary>
    /// The entries of a context menu; a null entry is a separator.
    /// </summary>
    public class CommandsViewModel : ObservableCollection<CommandViewModel>
    {
        public CommandsViewModel(params CommandViewModel[] commands)
            : base(commands)
        {
        }
    }
}
