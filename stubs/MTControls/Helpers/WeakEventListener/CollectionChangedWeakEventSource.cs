// Stand-in for the maker's MTControls library: a collection-changed relay that holds its source weakly.
using System;
using System.Collections.Specialized;
using System.Windows;

namespace MTControls.Helpers.WeakEventListener
{
    /// <summary>
    /// Re-raises the CollectionChanged event of a source collection; neither side keeps the other alive.
    /// </summary>
    public class CollectionChangedWeakEventSource : IWeakEventListener
    {
        private WeakReference _source;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Listens to <paramref name="source"/> instead of the previous source, if any.
        /// </summary>
        public void SetEventSource(INotifyCollectionChanged source)
        {
            if (_source?.Target is INotifyCollectionChanged old)
                CollectionChangedEventManager.RemoveListener(old, this);
            _source = source == null ? null : new WeakReference(source);
            if (source != null)
                CollectionChangedEventManager.AddListener(source, this);
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType != typeof(CollectionChangedEventManager))
                return false;
            CollectionChanged?.Invoke(sender, (NotifyCollectionChangedEventArgs)e);
            return true;
        }
    }
}
