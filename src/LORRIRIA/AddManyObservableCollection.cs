using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace LORRIRIA
{
    /// <summary>
    /// An observable collection that adds or removes many items in one call, announcing each as added or removed.
    /// </summary>
    [Serializable]
    public class AddManyObservableCollection<T> : ObservableCollection<T>
    {
        public void AddMany(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items.ToList())
            {
                OnAddingItem(item);
                Items.Add(item);
                OnManyChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, Items.Count - 1));
            }
        }

        public void RemoveMany(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items.ToList())
            {
                int index = Items.IndexOf(item);
                if (index < 0)
                    continue;
                Items.RemoveAt(index);
                OnManyChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            }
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
        /// Raises the change notifications of <see cref="AddMany"/> and <see cref="RemoveMany"/>.
        /// </summary>
        protected virtual void OnCollectionChangedAM(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnManyChanged(NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            OnCollectionChangedAM(e);
        }
    }
}
