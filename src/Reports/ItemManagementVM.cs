/*
 * Generic view model for editing an ordered list of items whose concrete types are found by
 * reflection. The constructor builds one sorted prototype of each concrete type in TItem's
 * assembly; the add command lets the user pick prototypes and adds fresh instances of their types,
 * each wrapped by the derived class's GetItemVM. Remove and move act on SelectedItem and a cached
 * index, and they call the Process hooks before the collection changes so derived classes can
 * mirror each change into their own model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;

using MTCommon;
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Controls;

namespace LORRIRIA.Reports
{
    public abstract class ItemManagementVM<TItem> : NotifyPropertyChangedBase, ISelectedVM<TItem>, ISelectedItem<ViewModelBase<TItem>>, IDisposable, IAddRemove
        where TItem : class, IComparable
    {
        #region Constructor
        protected ItemManagementVM(string displayMemberPath, bool canRearrange = false)
        {
            // Includes TItem itself when it is concrete; each type found needs a public
            // parameterless constructor, since CreateInstance is called with no arguments.
            IEnumerable<Type> availableItemTypes = Assembly.GetAssembly(typeof(TItem)).GetTypes()
                .Where(t => (t == typeof(TItem) || t.IsSubclassOf(typeof(TItem))) && !t.IsAbstract);

            List<TItem> availableItems = new List<TItem>(availableItemTypes
                .Select(t => Activator.CreateInstance(t, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, null, Thread.CurrentThread.CurrentCulture) as TItem));
            // Sorting uses TItem's IComparable, which sets the order shown in the selection
            // dialog.
            availableItems.Sort();

            _allAvailableItems = availableItems;

            this._displayMemberPath = displayMemberPath;
            this._canRearrange = canRearrange;

            this._addCommand = new RelayCommand(DoAdd, CanAdd);
            this._removeCommand = new RelayCommand(DoRemove, CanRemove);

            this._moveUpCommand = new RelayCommand(DoMoveUp, CanMoveUp);
            this._moveDownCommand = new RelayCommand(DoMoveDown, CanMoveDown);
        }
        #endregion

        #region Members
        private readonly IEnumerable<TItem> _allAvailableItems;
        private readonly string _displayMemberPath;
        private readonly bool _canRearrange;

        private readonly RelayCommand _addCommand;
        private readonly RelayCommand _removeCommand;
        private readonly RelayCommand _moveUpCommand;
        private readonly RelayCommand _moveDownCommand;

        private ViewModelBase<TItem> _selectedItem;
        /// <summary>
        /// Cached position of SelectedItem in Items, set by the SelectedItem setter and shifted by
        /// Move; it is -1 when nothing is selected.
        /// </summary>
        private int _selectedIndex;
        #endregion

        #region Abstracts
        public abstract string DialogTitle { get; }
        public abstract string ItemListHeaderText { get; }
        public abstract string PropertiesHeaderText { get; }
        public abstract string SelectionDialogTitle { get; }

        public abstract string NoneAddedText { get; }
        public abstract string NoneSelectedText { get; }

        protected abstract ViewModelBase<TItem> GetItemVM(TItem item);
        #endregion

        #region Properties
        private readonly ObservableCollection<ViewModelBase<TItem>> _items = new ObservableCollection<ViewModelBase<TItem>>();
        public ObservableCollection<ViewModelBase<TItem>> Items
        {
            get { return this._items; }
        }

        public string DisplayMemberPath
        {
            get { return this._displayMemberPath; }
        }

        public bool CanRearrange
        {
            get { return this._canRearrange; }
        }

        #region Add Functionality
        private bool _addOnLoad = false;
        /// <summary>
        /// Set this to 'true' if you want to add an item to the list upon load.
        /// </summary>
        public bool AddOnLoad { get { return this._addOnLoad; } set { this._addOnLoad = value; } }

        public RelayCommand AddCommand
        {
            get { return this._addCommand; }
        }
        #endregion
        #region Delete Functionality
        public RelayCommand RemoveCommand
        {
            get { return this._removeCommand; }
        }
        #endregion
        #region Move Functionality
        public RelayCommand MoveUpCommand
        {
            get { return this._moveUpCommand; }
        }

        public RelayCommand MoveDownCommand
        {
            get { return this._moveDownCommand; }
        }
        #endregion
        #region ViewModel Selection
        public ViewModelBase<TItem> SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                // Reassigning the same item returns early, so no notification is raised and the
                // cached index is not recomputed.
                if (this._selectedItem == value)
                    return;
                this._selectedItem = value;
                
                // Set the currently selected index
                this._selectedIndex = this.Items.IndexOf(this._selectedItem);

                OnPropertyChanged("SelectedItem");
            }
        }
        #endregion
        #endregion

        #region Virtuals
        #region Commands
        #region Add Functionality
        protected virtual bool CanAdd(object obj) { return true; }
        private void DoAdd(object obj)
        {
            var win = obj as System.Windows.Window;

            var selectedItems = new List<TItem>();

            // With more than one prototype, the user chooses from a dialog owned by the window
            // passed as parameter, and cancelling adds nothing. With one or none, a TItem is
            // created directly, which needs TItem itself to be concrete.
            if (_allAvailableItems.Count() > 1)
            {
                var dlg = new ListSelectionDialog(_allAvailableItems as IEnumerable<object>, SelectionDialogTitle);
                dlg.Owner = win;
                if (dlg.ShowDialog() == true)
                {
                    foreach (var item in dlg.SelectedItems)
                        selectedItems.Add((TItem)item);
                }
            }
            else
            {
                selectedItems.Add(Activator.CreateInstance(typeof(TItem)) as TItem);
            }

            foreach (var item in selectedItems)
            {
                // The chosen prototypes are never added themselves; CreateNewItem makes a new
                // object, by default of the same runtime type.
                var itemToCreate = CreateNewItem(item);

                // ProcessAddItem runs before the view model is created, so a derived class can set
                // up the item first.
                ProcessAddItem(itemToCreate);

                var itemVM = GetItemVM(itemToCreate);

                this.Items.Add(itemVM);
            }

            // Set the selected item
            SelectedItem = Items.LastOrDefault();
        }

        /// <summary>
        /// Base method for creating a new item that will be added in.
        /// Overriden by derived classes if needed.
        /// </summary>
        protected virtual TItem CreateNewItem(TItem selectedItem)
        {
            return Activator.CreateInstance(selectedItem.GetType()) as TItem;
        }
        #endregion
        #region Delete Functionality
        protected virtual bool CanRemove(object obj) { return SelectedItem != null; }
        private void DoRemove(object obj)
        {
            var itemVM = this.SelectedItem;
            var removeIndex = this.Items.IndexOf(this.SelectedItem);

            // The hook sees the item while it is still in Items, before its view model is removed
            // and disposed.
            this.ProcessRemoveItem(itemVM.Item);

            this.Items.Remove(itemVM);

            // Dispose of the item if it needs it
            if (itemVM is IDisposable)
                (itemVM as IDisposable).Dispose();

            // Selection moves to the item that took the removed one's place, or to the new last
            // item. Example: removing B from A, B, C selects C; removing C after that selects B;
            // emptying the list selects null.
            if (removeIndex > (this.Items.Count - 1) || this.Items.Count == 0)
                this.SelectedItem = this.Items.LastOrDefault();
            else
                this.SelectedItem = this.Items[removeIndex];
        }
        #endregion
        #region Move Functionality
        /// <summary>
        /// These guards rely on _selectedIndex: the first item cannot move up and the last cannot
        /// move down.
        /// </summary>
        private bool CanMoveUp(object obj) { return this.SelectedItem != null && this._selectedIndex > 0; }
        private void DoMoveUp(object obj) { this.Move(-1); }

        private bool CanMoveDown(object obj) { return this.SelectedItem != null && this._selectedIndex < (this.Items.Count - 1); }
        private void DoMoveDown(object obj) { this.Move(1); }

        /// <summary>
        /// modifier is -1 for up and +1 for down. The cached index is updated directly rather than
        /// through SelectedItem, because the same view model stays selected. Example: selected
        /// index 2 moving up calls ProcessMove(2, 1) and then Items.Move(2, 1).
        /// </summary>
        private void Move(int modifier)
        {
            var oldIndex = _selectedIndex;
            _selectedIndex += modifier;

            this.ProcessMove(oldIndex, _selectedIndex);

            this.Items.Move(oldIndex, _selectedIndex);
        }
        #endregion
        #endregion

        #region Processes
        protected virtual void ProcessAddItem(TItem item) { }
        protected virtual void ProcessRemoveItem(TItem item) { }

        protected virtual void ProcessMove(int oldIndex, int newIndex) { }
        #endregion
        #endregion

        /// <summary>
        /// Disposes each item view model that implements IDisposable but leaves them all in Items.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in Items)
                if (item is IDisposable)
                    (item as IDisposable).Dispose();
        }
    }
}
