using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using LORRIRIA.Reports;
using MTCommon;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// The repository tree: the dataset and report folders and the report collections opened from files.
    /// </summary>
    public class DirectoriesViewModel : NotifyPropertyChangedBase
    {
        private DirectoryViewModel _selectedDirectory;
        private readonly HashSet<DirectoryViewModel> _expandedDirectories = new HashSet<DirectoryViewModel>();

        public DirectoriesViewModel()
            : this(true, true)
        {
            Add(new RPTCollectionFileDirectoryViewModel(OpenCollections));
        }

        public DirectoriesViewModel(bool showDatasets, bool showReports)
        {
            if (showDatasets)
                Add(new DSHiddenRootDirectoryViewModel(MTDB.DSRoot, null));
            if (showReports)
                Add(new RPTDirectoryViewModel(MTDB.RPTRoot, null));
        }

        /// <summary>
        /// The top folders of the tree.
        /// </summary>
        public ObservableCollection<DirectoryViewModel> Directories { get; } = new ObservableCollection<DirectoryViewModel>();

        /// <summary>
        /// The report collections opened from files.
        /// </summary>
        public ObservableCollection<MTReportCollection> OpenCollections { get; } = new ObservableCollection<MTReportCollection>();

        /// <summary>
        /// The folder selected in the tree.
        /// </summary>
        public DirectoryViewModel SelectedDirectory
        {
            get { return _selectedDirectory; }
            private set
            {
                _selectedDirectory = value;
                OnPropertyChanged();
            }
        }

        private void Add(DirectoryViewModel directory)
        {
            Directories.Add(directory);
            Watch(directory);
        }

        /// <summary>
        /// Readies the folder's commands and follows its selection, and its subfolders once it is expanded.
        /// </summary>
        private void Watch(DirectoryViewModel directory)
        {
            directory.InitializeCommands();
            directory.PropertyChanged += Directory_PropertyChanged;
            if (directory.IsSelected)
                SelectedDirectory = directory;
            if (directory.IsExpanded)
                WatchChildren(directory);
        }

        /// <summary>
        /// Follows the subfolders of an expanded folder; a folder's subfolders are loaded only when it is first expanded.
        /// </summary>
        private void WatchChildren(DirectoryViewModel directory)
        {
            if (!_expandedDirectories.Add(directory))
                return;
            IEnumerable<DirectoryViewModel> children = directory.Children;
            if (children == null)
                return;
            ((INotifyCollectionChanged)children).CollectionChanged += (sender, e) =>
            {
                foreach (DirectoryViewModel child in e.NewItems ?? new DirectoryViewModel[0])
                    Watch(child);
            };
            foreach (DirectoryViewModel child in children)
                Watch(child);
        }

        private void Directory_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var directory = (DirectoryViewModel)sender;
            if (e.PropertyName == "IsSelected" && directory.IsSelected)
                SelectedDirectory = directory;
            else if (e.PropertyName == "IsExpanded" && directory.IsExpanded)
            {
                var dispatcher = System.Windows.Application.Current?.Dispatcher;
                if (dispatcher == null || dispatcher.CheckAccess())
                    WatchChildren(directory);
                else
                    dispatcher.BeginInvoke(new System.Action(() => WatchChildren(directory))); // a download expands its folder from its own thread; the commands are made on the window's
            }
        }
    }
}
