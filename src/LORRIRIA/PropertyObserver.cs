/*
 * Keeps handlers keyed by property name and subscribes a Relay to the source that holds the
 * observer only weakly. The relay passes each change on while the observer lives. Once the
 * observer has been collected, the relay detaches itself at the next event. RegisterHandler and
 * UnregisterHandler return the observer so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace LORRIRIA
{
    /// <summary>
    /// Calls a handler when a property of a source changes, without the source keeping the observer alive.
    /// </summary>
    public class PropertyObserver<TPropertySource>
        where TPropertySource : INotifyPropertyChanged
    {
        private readonly Dictionary<string, Action<TPropertySource>> _handlers = new Dictionary<string, Action<TPropertySource>>();

        public PropertyObserver(TPropertySource propertySource)
        {
            if (propertySource == null)
                throw new ArgumentNullException("propertySource");
            // The source's event keeps only the relay alive, so the caller must hold the observer
            // or its handlers stop once it is collected.
            propertySource.PropertyChanged += new Relay(this).OnPropertyChanged;
        }

        public PropertyObserver<TPropertySource> RegisterHandler(Expression<Func<TPropertySource, object>> expression, Action<TPropertySource> handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");
            // Registering the same property again replaces its earlier handler.
            _handlers[ReflectionInfo<TPropertySource>.GetPropertyOrFieldName(expression)] = handler;
            return this;
        }

        public PropertyObserver<TPropertySource> UnregisterHandler(Expression<Func<TPropertySource, object>> expression)
        {
            _handlers.Remove(ReflectionInfo<TPropertySource>.GetPropertyOrFieldName(expression));
            return this;
        }

        private void OnPropertyChanged(TPropertySource source, string propertyName)
        {
            // A null or empty name means every property changed, so each handler runs. The array
            // copy lets a handler register or unregister handlers without breaking the loop.
            if (string.IsNullOrEmpty(propertyName))
            {
                foreach (var handler in _handlers.Values.ToArray())
                    handler(source);
            }
            else if (_handlers.TryGetValue(propertyName, out var handler))
            {
                handler(source);
            }
        }

        /// <summary>
        /// Hands the source's changes to the observer while the observer lives, then lets go of the source.
        /// </summary>
        private sealed class Relay
        {
            private readonly WeakReference _observer;

            public Relay(PropertyObserver<TPropertySource> observer)
            {
                _observer = new WeakReference(observer);
            }

            public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // A collected observer is noticed only when the source next raises the event.
                if (_observer.Target is PropertyObserver<TPropertySource> observer)
                    observer.OnPropertyChanged((TPropertySource)sender, e.PropertyName);
                else
                    ((INotifyPropertyChanged)sender).PropertyChanged -= OnPropertyChanged;
            }
        }
    }
}
