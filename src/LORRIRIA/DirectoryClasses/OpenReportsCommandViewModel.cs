/*
 * Command that adds to one of the open reports, with a child list holding one entry per open
 * report, all sharing the same relay command. The child list is rebuilt on every read, and a
 * property change is raised whenever the main window's document windows change. It can execute
 * only when a main window has been found, at least one report is open, and the trial is not
 * expired.
 */
using System;
using System.Linq;
using LORRIRIA.Reports;
using LORRIRIA.Helper_Classes;
using System.Collections.ObjectModel;
using LORRIRIA.Properties;
using MTControls.Helpers;
using System.Collections.Specialized;
using LORRIRIA.Security;

namespace LORRIRIA.DirectoryClasses
{
    public class OpenReportsCommandViewModel : CommandViewModel
    {
        public RelayCommand AddToReportCommand;
        MainWindow _windowReference;
        /// <summary>
        /// The base receives a null command, which is replaced once AddToReportCommand exists; the
        /// subscription is skipped if the main window is not yet a MainWindow.
        /// </summary>
        public OpenReportsCommandViewModel(Action<object> execute) :
            base(null, Resources.AddToCurrentReport)
        {
            _windowReference = System.Windows.Application.Current.MainWindow as MainWindow;
            if(_windowReference != null)
                _windowReference.dockSite.DocumentWindows.CollectionChanged += DocumentWindows_CollectionChanged;
            AddToReportCommand = new RelayCommand(execute,CanExecute);
            this.Command = AddToReportCommand;
        }
        public override ObservableCollection<CommandViewModel> ChildCommands 
        { 
            get
            { 
                // The lookup is retried here, so a command built before the main window existed
                // still subscribes on its first read.
                if (_windowReference == null)
                {
                    _windowReference = System.Windows.Application.Current.MainWindow as MainWindow;
                    if (_windowReference != null)
                        _windowReference.dockSite.DocumentWindows.CollectionChanged += DocumentWindows_CollectionChanged;
                }
                return new ObservableCollection<CommandViewModel>(MainWindow.OpenReports.Select(val =>
                    new CommandViewModel(AddToReportCommand, val.Title, val)));
            }
            set
            {
                base.ChildCommands = value;
            }
        }
        void DocumentWindows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // BeginInvoke queues the notification asynchronously on the window's UI thread, so
            // bindings re-read the child list there.
            _windowReference.Dispatcher.BeginInvoke(new Action(delegate() { OnPropertyChanged("ChildCommands"); }));
        }
        bool CanExecute(object nullObj)
        {
            if(_windowReference != null)
            if (MainWindow.OpenReports.FirstOrDefault() != null)
                return !Secure.IsTrialExpired;
            return false;
        }
    }
}
