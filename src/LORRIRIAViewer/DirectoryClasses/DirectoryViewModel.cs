/*
 * Models one folder node in a tree view: selection, expansion, inline renaming, a cached icon,
 * indentation and drag-and-drop copy rules. Each node holds a reference to its parent, and
 * expansion, indentation and the copy checks all walk up that chain. Subclasses supply the actual
 * copy logic, children and icon, and add menu commands through InitializeCommandsInternal.
 * InitializeCommands must run before MenuItems holds the rename entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.DirectoryClasses
{
	[System.Diagnostics.DebuggerDisplay("DirectoryViewModel: {Name}")]
	public abstract class DirectoryViewModel : ViewModelCBBase, IAcceptDragPreviews
	{
		protected const int ICON_OFFSET = 6;

		private DirectoryViewModel _parent;
		private bool _initialized;

		#region Selected

		bool _isSelected;

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}

		#endregion // IsSelected

		#region Is Expanded

		bool _isExpanded;

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set {
				if (value == _isExpanded) return;
				_isExpanded = value;

				// Expanding a node also sets IsExpanded on its parent, which repeats upward, so
				// every ancestor opens and the node stays visible; collapsing does not propagate.
				if (_isExpanded)
				{
					if (_parent != null) _parent.IsExpanded = true;
				}

				OnPropertyChanged("IsExpanded"); 
			}
		}

		#endregion // IsExpanded

		#region Inheritors

		protected ObservableCollection<CommandViewModel> _menuItems = new ObservableCollection<CommandViewModel>();
		/// <summary>
		/// Each read returns a new read-only wrapper over the same _menuItems, so items that
		/// subclasses add still show through it.
		/// </summary>
		public ReadOnlyObservableCollection<CommandViewModel> MenuItems
		{ get { return new ReadOnlyObservableCollection<CommandViewModel>(_menuItems); } }
		public abstract void CopyFoldersHere(System.Collections.Generic.IEnumerable<DirectoryViewModel> folder);
		public abstract void CopyObjectsHere(System.Collections.Generic.IEnumerable<object> o);

		#endregion // Inheritors

		#region Children

		public virtual ReadOnlyObservableCollection<DirectoryViewModel> Children
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		#endregion // Children

		#region Name

		string _Name;

		public virtual string Name
		{
			get { return _Name; }
			set
			{
				if (value == _Name) return;
				_Name = value;
				OnPropertyChanged("Name");
			}
		}

		#endregion // Name

		#region IsInEditMode

		bool _isInEditMode;

		public bool IsInEditMode
		{
			get { return _isInEditMode; }
			
			set
			{
				if (value != _isInEditMode)
				{
					_isInEditMode = value;
					// Leaving edit mode runs CompleteNameEdit before observers are notified that
					// editing has ended.
					if (!_isInEditMode) CompleteNameEdit();
					OnPropertyChanged("IsInEditMode");
				}
			}
		}

		protected virtual void CompleteNameEdit()
		{
		}

		#endregion // IsInEditMode

		#region Icons

		ImageSource _cachedIcon;

		public virtual ImageSource Icon
		{
			get
			{
				// The icon is built on first access only, so IconURI is read once per node.
				if (_cachedIcon == null)
				{
					Uri uri = IconURI;
					if (uri.AbsolutePath.EndsWith(".ico"))
						_cachedIcon = Helpers.GetAutoSizeIcon(uri, 16);
					else
						_cachedIcon = System.Windows.Media.Imaging.BitmapFrame.Create(uri);
				}
				return _cachedIcon;
			}
			
		}

		protected virtual Uri IconURI
		{
			get { return new Uri("pack://application:,,,/Images/ConfigurationManager.ico", UriKind.Absolute); }
		}

		#endregion // Icons
		
		public virtual bool CanRenameFolder
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Indentation grows by ICON_OFFSET per ancestor: a root gives 0, its child 6 and a
		/// grandchild 12.
		/// </summary>
		public virtual int Offset
		{
			get
			{
				if(_parent == null) return 0;
				return _parent.Offset + ICON_OFFSET;
			}
		}

		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public virtual void CopyFolderHere(DirectoryViewModel folder)
		{
			CopyFoldersHere(new[]{folder});
		}

		public virtual void CopyObjectHere(object o)
		{
			CopyObjectsHere(new[] { o });
		}

		/// <summary>
		/// Refuses read-only sources, a folder that is already a direct child here, the folder
		/// itself, and any ancestor of this node, since copying a folder into its own subtree would
		/// nest it inside itself.
		/// </summary>
		public virtual bool CanCopyHere(DirectoryViewModel folder)
		{
			if (folder.IsReadOnly) return false;
			if(folder._parent == this) return false;
			if (this == folder) return false;
			return !HasParent(folder);
		}

		public virtual bool CanCopyHere(object o)
		{
			return false;
		}

		/// <summary>
		/// Walks the parent chain recursively, returning true if the given node appears anywhere
		/// above this one.
		/// </summary>
		protected bool HasParent(DirectoryViewModel parent)
		{
			if (_parent == null) return false;
			if( _parent == parent) return true;
			return _parent.HasParent(parent);
		}

		#region IAcceptDragPreviews Members

		public virtual string PreviewText
		{
			get
			{
				return string.Format(Properties.Resources.MoveToFolderPreviewTextFormat, Name);
			}
		}

		#endregion // IAcceptDragPreviews Members
		
		public DirectoryViewModel(DirectoryViewModel parent)
		{
			_parent = parent;
		}

		internal virtual void InitializeCommands()
		{
			// The flag is set only after InitializeCommandsInternal returns, so repeated calls add
			// no duplicate menu items, but a call that throws leaves the node uninitialized.
			if (!_initialized)
			{
				InitializeCommandsInternal();
				_initialized = true;
			}
		}

		protected virtual void InitializeCommandsInternal()
		{
			// The rename command only switches on edit mode, and it can execute only while the
			// node is not read-only.
			CommandViewModel renameFolder = new CommandViewModel(
				new MTControls.Helpers.RelayCommand(nullObj => IsInEditMode = true, nullObj2 => !IsReadOnly), Properties.Resources.RenameFolder);
            LocalizationHelpers.BindLocalizedStringToObject(renameFolder, "CommFolderName", "Name");
			_menuItems.Add(renameFolder);
		}

		protected override void InitializeCommandBindings()
		{
		}
	}
}
