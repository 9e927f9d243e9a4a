// Stand-in for the maker's MTControls library: view models for picking items out of a collection.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MTCommon;

namespace MTControls.ViewModels
{
    /// <summary>
    /// Carries the item view model whose selection changed.
    /// </summary>
    public class SelectedItemChangedEventArgs<T> : EventArgs
    {
        public SelectedItemChangedEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }

    /// <summary>
    /// An item and whether it is selected.
    /// </summary>
    public class SelectedItemVM<T> : NotifyPropertyChangedBase
    {
        private T _item;
        private bool _isSelected;

        public T Item
        {
            get { return _item; }
            set
            {
                _item = value;
                OnPropertyChanged("Item");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }

    /// <summary>
    /// The items of a collection, each selectable; raises <see cref="SelectedItemChanged"/> when one is (de)selected.
    /// </summary>
    public class SelectedItemCollectionVM<T> : NotifyPropertyChangedBase
    {
        private readonly ObservableCollection<SelectedItemVM<T>> _selectableItems = new ObservableCollection<SelectedItemVM<T>>();

        public SelectedItemCollectionVM()
        {
        }

        public SelectedItemCollectionVM(IEnumerable<T> items)
        {
            foreach (T item in items)
                Add(GetItemContainer(item));
        }

        public event EventHandler<SelectedItemChangedEventArgs<SelectedItemVM<T>>> SelectedItemChanged;

        public ObservableCollection<SelectedItemVM<T>> SelectableItems
        {
            get { return _selectableItems; }
        }

        protected virtual SelectedItemVM<T> GetItemContainer(T item)
        {
            return new SelectedItemVM<T> { Item = item };
        }

        private void Add(SelectedItemVM<T> container)
        {
            container.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsSelected")
                    SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs<SelectedItemVM<T>>(container));
            };
            _selectableItems.Add(container);
        }
    }

    /// <summary>
    /// An item and whether it is selected (the form used by <see cref="SelectedItemCollectionVM2{T}"/>).
    /// </summary>
    public class SelectedItemVM2<T> : SelectedItemVM<T>
    {
        public SelectedItemVM2(T item)
        {
            Item = item;
        }
    }

    /// <summary>
    /// Follows a source collection, wrapping each item in a <see cref="SelectedItemVM2{T}"/>.
    /// </summary>
    public class SelectedItemCollectionVM2<T> : NotifyPropertyChangedBase
    {
        private readonly IEnumerable<T> _source;
        private readonly ObservableCollection<SelectedItemVM2<T>> _items = new ObservableCollection<SelectedItemVM2<T>>();

        public SelectedItemCollectionVM2(IEnumerable<T> source)
        {
            _source = source;
            if (source is INotifyCollectionChanged observable)
                observable.CollectionChanged += (s, e) => Refresh();
            Refresh();
        }

        public event EventHandler<SelectedItemChangedEventArgs<SelectedItemVM2<T>>> SelectedItemChanged;

        public ObservableCollection<SelectedItemVM2<T>> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The view models of the selected items.
        /// </summary>
        public IEnumerable<SelectedItemVM2<T>> SelectedItemVMs
        {
            get { return _items.Where(i => i.IsSelected); }
        }

        /// <summary>
        /// The selected items themselves.
        /// </summary>
        public IEnumerable<T> SelectedItems
        {
            get { return SelectedItemVMs.Select(i => i.Item); }
        }

        /// <summary>
        /// Deselects every item.
        /// </summary>
        public void DeselectAll()
        {
            foreach (SelectedItemVM2<T> item in _items.ToArray())
                item.IsSelected = false;
        }

        protected virtual SelectedItemVM2<T> GetItemContainer(T item)
        {
            return new SelectedItemVM2<T>(item);
        }

        private void Refresh()
        {
            var selected = new HashSet<T>(SelectedItems);
            foreach (SelectedItemVM2<T> old in _items)
                old.PropertyChanged -= Item_PropertyChanged;
            _items.Clear();
            foreach (T item in _source)
            {
                var vm = GetItemContainer(item);
                vm.IsSelected = selected.Contains(item);
                vm.PropertyChanged += Item_PropertyChanged;
                _items.Add(vm);
            }
            OnPropertyChanged("SelectedItems");
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsSelected")
                return;
            SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs<SelectedItemVM2<T>>((SelectedItemVM2<T>)sender));
            OnPropertyChanged("SelectedItems");
        }
    }
}
