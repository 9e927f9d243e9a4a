/*
 * Wraps a database Directory record as a tree node whose child nodes are built lazily and then
 * kept in step with the record's child collection. The first read of Children refreshes the record
 * when it can load children, wraps each child through the subclass's CreateViewModelChild, and
 * subscribes to the record's collection and property events. Creating, renaming and moving folders
 * go through MTDB. The resulting collection changes come back through Children_AssociationChanged,
 * which applies additions and removals on the application dispatcher.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Database;
using Directory = LORRIRIA.Database.Directory;
using LORRIRIA.DirectoryClasses;
using System.ComponentModel;
using LORRIRIA.Security;
using System.Windows;
using System.Windows.Media;
using LORRIRIA.Properties;
using MTControls.Helpers;
using System.Windows.Threading;
using System.Threading;


namespace LORRIRIA.DirectoryClasses
{
    public abstract class DBDirectoryViewModel : DirectoryViewModel, IDragPreviewImage
    {

        #region Private Fields

        /// <summary>
        /// Subclasses choose the concrete node type for each child record; it is used both for the
        /// initial child list and for every later addition.
        /// </summary>
        protected abstract DBDirectoryViewModel CreateViewModelChild(Directory child);

        /// <summary>
        /// Stays null until Children is first read, and that read also attaches the event handlers,
        /// so record changes before then are not observed here.
        /// </summary>
        protected ObservableCollection<DirectoryViewModel> _children;
        protected Directory _directory;

        #endregion // Private Fields

        #region Constructors

        public DBDirectoryViewModel(Directory directory, DirectoryViewModel parent)
            : base(parent)
        {
            this._directory = directory;
        }
        #endregion
        #region Public Members

        #region AddFolder Command

        CommandViewModel _AddFolderCommand;
        public CommandViewModel AddFolderCommand
        {
            get
            {
                return this._AddFolderCommand;
            }
            set
            {
                if (value == this._AddFolderCommand) return;
                this._AddFolderCommand = value;
                base.OnPropertyChanged("AddFolderCommand");
            }
        }
        #endregion
        #region InitializeCommandsInternal method
        protected override void InitializeCommandsInternal()
        {
            base.InitializeCommandsInternal();
            // The can-execute lambda reads CanAddFolder on each query, so the command follows
            // trial expiry and any subclass override.
            this.AddFolderCommand = new CommandViewModel(new RelayCommand(this.AddFolder, (nullObj) => { return this.CanAddFolder; }), LORRIRIA.Properties.Resources.NewFolder);
            LocalizationHelpers.BindLocalizedStringToObject(this.AddFolderCommand, "Header", "Name");
            // Index 0 puts the new-folder entry ahead of the menu items the base call added.
            this._menuItems.Insert(0, AddFolderCommand);
        }
        #endregion
        #region Directory property (readonly)
        public Directory Directory
        {
            get { return this._directory; }
        }
        #endregion
        #region Name property
        public override string Name
        {
            get
            {
                return this._directory.Name;
            }
            set
            {
                if (this._directory.Name != value)
                {
                    this._directory.Name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Turns a rename on the record, such as one made by MTDB.RenameFolder, into a Name change
        /// on this node; it is attached in the Children getter.
        /// </summary>
        void _directory_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
                this.OnPropertyChanged("Name");
        }

        #endregion
        #region Children property
        void Children_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            // Captured before dispatching, because the queued action always runs on the
            // application's dispatcher thread; it is true only when the change was raised on a
            // thread that has a dispatcher.
            bool originatedFromUiThread = Dispatcher.FromThread(Thread.CurrentThread) != null;

            // BeginInvoke queues the update, so _children is only modified on the application
            // dispatcher even when the record raises from another thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        var dir = this.CreateViewModelChild(e.Element as LORRIRIA.Database.Directory);

                        this._children.Add(dir);
                        // The parent expands to show the new child, but the child is selected only
                        // for changes raised on a dispatcher thread, such as one that follows
                        // AddFolder.
                        this.IsExpanded = true;
                        if (originatedFromUiThread)
                            dir.IsSelected = true;

                        break;
                    case CollectionChangeAction.Remove:
                        // Finds the child node by reference equality with the removed record;
                        // First throws if no child wraps it.
                        var oldDir = this._children.OfType<DBDirectoryViewModel>().First((a) => { return a._directory == e.Element; });
                        this._children.Remove(oldDir);
                        break;
                    default:
                        break;
                }
            }));
        }
        public override ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            get
            {
                if (this._children == null)
                {
                    // Lets the record fetch its children from the database before they are
                    // wrapped.
                    if (_directory.CanLoadChildren())
                        MTDB.RefreshDir(_directory);
                    this._children = new ObservableCollection<DirectoryViewModel>
                        (
 ((Directory)this._directory).Children.Select(val => this.CreateViewModelChild(val)).ToList()
);
                    this._directory.Children.AssociationChanged += Children_AssociationChanged;
                    this._directory.PropertyChanged += _directory_PropertyChanged;
                }
                // Each read returns a new read-only wrapper, but every wrapper views the same
                // _children, so all of them see later additions and removals.
                return new ReadOnlyObservableCollection<DirectoryViewModel>(this._children);
            }
        }
        #region CompleteNameEdit()
        protected override void CompleteNameEdit()
        {
            // The Name setter has already changed the record in memory, and this call hands the
            // rename to MTDB.
            MTDB.RenameFolder(_directory, Name);
        }
        #endregion
        #endregion
        #region IsRecycleBin property (readonly)
        public virtual bool IsRecycleBin
        {
            get { return false; }
        }
        #endregion
        #region IsRoot property (readonly)
        public virtual bool IsRoot
        {
            get { return false; }
        }
        #endregion
        #region CanAddFolder property (readonly) +LIMIT Trial Note
        public virtual bool CanAddFolder
        {
            get { return !Secure.IsTrialExpired; }
        }
        #endregion
        #region CanDeleteFolder property (readonly) +LIMIT Trial Note
        public virtual bool CanDeleteFolder
        {
            get { return !_directory.IsReadOnly && !Secure.IsTrialExpired; }
        }
        #endregion
        #region AddFolder method
        void AddFolder(object nullObj)
        {
            // No child node is added here; it appears when the record's Children collection raises
            // Add, and the handler then selects it.
            MTDB.CreateFolder(this._directory, LORRIRIA.Properties.Resources.NewFolder);
            this.IsSelected = false;
        }
        #endregion

        public ImageSource PreviewImage
        {
            get
            {
                // The field is static, so the icon is loaded once on first use and shared by every
                // instance.
                return _previewImage ?? (_previewImage = Helpers.GetAutoSizeIcon(new Uri("pack://application:,,,/DrariviaInstruments;component/Icon1.ico", UriKind.Absolute), 256));
            }
        }

        static ImageSource _previewImage;
        public string PreviewName
        {
            get
            {
                return this.Name;
            }
        }

        public MainWindow MainWindowRef
        {
            get
            {
                return Application.Current.MainWindow as MainWindow;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                // A node without a backing record counts as read-only.
                if (_directory == null)
                    return true;
                    return _directory.IsReadOnly;
                
            }
        }

        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folders)
        {
            // Each folder is moved rather than copied under this directory, and the cast throws
            // for any item that is not a DBDirectoryViewModel.
            foreach (var org in folders)
                MTDB.MoveFolder(((DBDirectoryViewModel)org).Directory, this._directory);
        }
        #endregion

    }
}
