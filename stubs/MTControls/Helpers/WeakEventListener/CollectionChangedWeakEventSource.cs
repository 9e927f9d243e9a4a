// Stand-in for the maker's MTControls library: a collection-changed relay that holds its source weakly.
using System;
using System.Collections.Specialized;

namespace MTControls.Helpers.WeakEventListener
{
    /// <summary>
    /// Re-raises the CollectionChanged event of a source collection; neither side keeps the other alive.
    /// </summary>
    public class CollectionChangedWeakEventSource
    {
        private Relay _relay;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Listens to <paramref name="source"/> instead of the previous source, if any.
        /// </summary>
        public void SetEventSource(INotifyCollectionChanged source)
        {
            _relay?.Detach();
            _relay = source == null ? null : new Relay(source, this);
        }

        /// <summary>
        /// Handles the source's event for the listener while the listener lives, then lets go.
        /// </summary>
        private sealed class Relay
        {
            private readonly WeakReference _source;
            private readonly WeakReference _listener;

            public Relay(INotifyCollectionChanged source, CollectionChangedWeakEventSource listener)
            {
                _source = new WeakReference(source);
                _listener = new WeakReference(listener);
                source.CollectionChanged += OnCollectionChanged;
            }

            public void Detach()
            {
                if (_source.Target is INotifyCollectionChanged source)
                    source.CollectionChanged -= OnCollectionChanged;
            }

            private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (_listener.Target is CollectionChangedWeakEventSource listener)
                    listener.CollectionChanged?.Invoke(sender, e);
                else
                    Detach();
            }
        }
    }
}
