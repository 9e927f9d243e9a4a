using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace LORRIRIA
{
    /// <summary>
    /// An observable collection that adds or removes many items with a single change notification.
    /// </summary>
    [Serializable]
    public class AddManyObservableCollection<T> : ObservableCollection<T>
    {
        public void AddMany(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items)
            {
                OnAddingItem(item);
                Items.Add(item);
            }
            OnManyChanged();
        }

        public void RemoveMany(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items.ToList())
                Items.Remove(item);
            OnManyChanged();
        }

        protected override void InsertItem(int index, T item)
        {
            OnAddingItem(item);
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Called before an item is added; may throw to refuse it.
        /// </summary>
        protected virtual void OnAddingItem(T item)
        {
        }

        /// <summary>
        /// Raises the change notification of <see cref="AddMany"/> and <see cref="RemoveMany"/>.
        /// </summary>
        protected virtual void OnCollectionChangedAM(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnManyChanged()
        {
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            OnCollectionChangedAM(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
