using MTControls.Helpers;
using MTControls.ViewModels;

namespace LORRIRIA
{
    /// <summary>
    /// A view model with a selected item.
    /// </summary>
    public interface ISelectedItem<T>
    {
        T SelectedItem { get; set; }
    }

    /// <summary>
    /// A view model whose selected item is the view model of one of its items.
    /// </summary>
    public interface ISelectedVM<TItem> : ISelectedItem<ViewModelBase<TItem>>
    {
    }

    /// <summary>
    /// A list that the user adds items to, possibly one as soon as it opens.
    /// </summary>
    public interface IAddRemove
    {
        bool AddOnLoad { get; }

        RelayCommand AddCommand { get; }
    }
}
