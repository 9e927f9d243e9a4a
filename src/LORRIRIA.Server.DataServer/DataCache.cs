using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Server.DataServer
{
    /// <summary>
    /// The objects loaded from the repository, by database key, so that each is loaded once and shared.
    /// </summary>
    public static class DataCache
    {
        public static readonly ObjectCache Report = new ObjectCache();
        public static readonly ObjectCache Dataset = new ObjectCache();
        public static readonly ObjectCache DataView = new ObjectCache();
        public static readonly ObjectCache ChildrenCollection = new ObjectCache();
    }

    /// <summary>
    /// Loaded objects of one kind by database key.
    /// </summary>
    public sealed class ObjectCache
    {
        private readonly Dictionary<long, object> _items = new Dictionary<long, object>();

        /// <summary>
        /// The object of the key, loaded and kept on first use.
        /// </summary>
        public T GetOrAdd<T>(long key, Func<T> load) where T : class
        {
            lock (_items)
            {
                if (_items.TryGetValue(key, out object item) && item is T cached)
                    return cached;
                T loaded = load();
                if (loaded != null)
                    _items[key] = loaded;
                return loaded;
            }
        }

        /// <summary>
        /// Forgets the object, so that its next use loads it again.
        /// </summary>
        public void Purge(object item)
        {
            lock (_items)
            {
                foreach (long key in _items.Where(a => ReferenceEquals(a.Value, item)).Select(a => a.Key).ToList())
                    _items.Remove(key);
            }
        }
    }
}
