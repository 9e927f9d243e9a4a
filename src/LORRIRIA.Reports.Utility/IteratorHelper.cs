/*
 * Presents a dictionary of values keyed by index as a list whose length comes from a callback,
 * read afresh on every access, so the list follows the source's current count without being told
 * of changes. All reads go through the indexer, which fills gaps with default(T); IndexOf,
 * Contains, CopyTo and enumeration all read through it, so they see those gaps too. Add, Insert,
 * Remove and RemoveAt throw NotSupportedException, so writes go only through the indexer setter or
 * Clear, both on the shared dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Reports.Utility
{
    /// <summary>
    /// A list view over sparse values kept by index: an index without a value reads as the default value.
    /// </summary>
    public class IteratorHelper<T> : IList<T>
    {
        private readonly IDictionary<int, T> _values;
        private readonly Func<int> _count;

        /// <summary>
        /// Keeps the caller's dictionary object itself, so writes through this list show in it and
        /// the other way round.
        /// </summary>
        public IteratorHelper(IDictionary<int, T> values, Func<int> count)
        {
            _values = values;
            _count = count;
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException("index");
                // Example: with values {0: "a", 2: "c"} and a count of 3, index 1 reads null
                // (default for a reference type), index 2 reads "c", and index 3 throws above.
                return _values.TryGetValue(index, out T value) ? value : default(T);
            }
            set { _values[index] = value; }
        }

        public int Count
        {
            get { return _count(); }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            // Count is re-read on each pass and items come through the indexer, so searching for
            // default(T) finds the first gap: in the example above, index 1.
            for (int i = 0; i < Count; i++)
            {
                if (comparer.Equals(this[i], item))
                    return i;
            }
            return -1;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Count is read once, when the enumerator is built; if it falls during enumeration,
            // the indexer throws for the indices past the new count.
            return Enumerable.Range(0, Count).Select(i => this[i]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            // Only the stored values go; Count still comes from the callback, so afterwards every
            // index below it reads default(T).
            _values.Clear();
        }
    }
}
