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
            propertySource.PropertyChanged += new Relay(this).OnPropertyChanged;
        }

        public PropertyObserver<TPropertySource> RegisterHandler(Expression<Func<TPropertySource, object>> expression, Action<TPropertySource> handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");
            _handlers[GetPropertyName(expression)] = handler;
            return this;
        }

        public PropertyObserver<TPropertySource> UnregisterHandler(Expression<Func<TPropertySource, object>> expression)
        {
            _handlers.Remove(GetPropertyName(expression));
            return this;
        }

        private static string GetPropertyName(Expression<Func<TPropertySource, object>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            var member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression must name a property.", "expression");
            return member.Member.Name;
        }

        private void OnPropertyChanged(TPropertySource source, string propertyName)
        {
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
                if (_observer.Target is PropertyObserver<TPropertySource> observer)
                    observer.OnPropertyChanged((TPropertySource)sender, e.PropertyName);
                else
                    ((INotifyPropertyChanged)sender).PropertyChanged -= OnPropertyChanged;
            }
        }
    }
}
