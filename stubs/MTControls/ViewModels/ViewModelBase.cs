// Stand-in for the maker's MTControls library: the base of view models that wrap one item.
using MTCommon;

namespace MTControls.ViewModels
{
    /// <summary>
    /// A view model over <typeparamref name="T"/>.
    /// </summary>
    public abstract class ViewModelBase<T> : NotifyPropertyChangedBase
    {
        protected ViewModelBase(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }
}
