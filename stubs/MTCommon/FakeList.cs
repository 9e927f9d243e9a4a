// Stand-in for the maker's MTCommon library: FakeList, a list that shows a window of another list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace MTCommon
{
    /// <summary>
    /// The items of a source list from <see cref="Start"/> up to (not including) <see cref="End"/>; read-only.
    /// </summary>
    public class FakeList<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly IList<T> _source;
        private int _start;
        private int _end;

        public FakeList(IList<T> source)
            : this(source, 0, source.Count)
        {
        }

        public FakeList(IList<T> source, int start, int end)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
            _start = start;
            _end = end;
        }

        public int Start
        {
            get { return _start; }
            set
            {
                _start = value;
                OnRangeChanged();
            }
        }

        public int End
        {
            get { return _end; }
            set
            {
                _end = value;
                OnRangeChanged();
            }
        }

        public int Count
        {
            get { return Math.Max(0, Math.Min(_end, _source.Count) - Math.Max(0, _start)); }
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return _source[Math.Max(0, _start) + index];
            }
            set { throw new NotSupportedException(); }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public int IndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            int count = Count;
            for (int i = 0; i < count; i++)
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
            int count = Count;
            for (int i = 0; i < count; i++)
                array[arrayIndex + i] = this[i];
        }

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException();
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException();
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException();
        }

        void IList<T>.Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        void IList<T>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<T> GetEnumerator()
        {
            int count = Count;
            for (int i = 0; i < count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected virtual void OnRangeChanged()
        {
        }
    }
}
