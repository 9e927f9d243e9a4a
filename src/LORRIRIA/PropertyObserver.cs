using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace LORRIRIA
{
    /// <summary>
    /// Calls a handler when a property of a source changes, without keeping the source alive.
    /// </summary>
    public class PropertyObserver<TPropertySource> : IWeakEventListener
        where TPropertySource : INotifyPropertyChanged
    {
        private readonly Dictionary<string, Action<TPropertySource>> _handlers = new Dictionary<string, Action<TPropertySource>>();
        private readonly WeakReference _source;

        public PropertyObserver(TPropertySource propertySource)
        {
            if (propertySource == null)
                throw new ArgumentNullException("propertySource");
            _source = new WeakReference(propertySource);
        }

        public PropertyObserver<TPropertySource> RegisterHandler(Expression<Func<TPropertySource, object>> expression, Action<TPropertySource> handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");
            string propertyName = GetPropertyName(expression);
            var source = (INotifyPropertyChanged)_source.Target;
            if (source != null)
            {
                if (!_handlers.ContainsKey(propertyName))
                    PropertyChangedEventManager.AddListener(source, this, propertyName);
                _handlers[propertyName] = handler;
            }
            return this;
        }

        public PropertyObserver<TPropertySource> UnregisterHandler(Expression<Func<TPropertySource, object>> expression)
        {
            string propertyName = GetPropertyName(expression);
            var source = (INotifyPropertyChanged)_source.Target;
            if (source != null && _handlers.Remove(propertyName))
                PropertyChangedEventManager.RemoveListener(source, this, propertyName);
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

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType != typeof(PropertyChangedEventManager))
                return false;
            string propertyName = ((PropertyChangedEventArgs)e).PropertyName;
            var source = (TPropertySource)sender;
            if (string.IsNullOrEmpty(propertyName))
            {
                foreach (var handler in _handlers.Values.ToArray())
                    handler(source);
            }
            else if (_handlers.TryGetValue(propertyName, out var handler))
            {
                handler(source);
            }
            return true;
        }
    }
}
