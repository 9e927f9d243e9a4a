// Stand-in for the maker's MTControls library: NotifyingFakeList, a window of a list that tells bound views when it moves.
using System.Collections.Generic;
using System.Collections.Specialized;
using MTCommon;

namespace MTControls
{
    public class NotifyingFakeList<T> : FakeList<T>, INotifyCollectionChanged
    {
        public NotifyingFakeList(IList<T> source, int start, int end)
            : base(source, start, end)
        {
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnRangeChanged()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
