// Stand-in for the maker's MTCommon library: a dictionary that reports its changes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace MTCommon.Extensions
{
    /// <summary>
    /// A dictionary that raises CollectionChanged and PropertyChanged when it is added to, set, removed from or cleared.
    /// </summary>
    [Serializable]
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public ObservableDictionary()
        {
        }

        protected ObservableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public new TValue this[TKey key]
        {
            get { return base[key]; }
            set
            {
                base[key] = value;
                OnChanged();
            }
        }

        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            OnChanged();
        }

        public new bool Remove(TKey key)
        {
            bool removed = base.Remove(key);
            if (removed)
                OnChanged();
            return removed;
        }

        public new void Clear()
        {
            base.Clear();
            OnChanged();
        }

        private void OnChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
