/*
 * Wraps each DatasetViewState of a selectable collection in a SelectedEnableItemVM, which adds an
 * IsEnabled flag that starts true and raises a property change only when its value actually
 * changes.
 */
using MTControls.ViewModels;

namespace LORRIRIA.Reports.DSViewStates
{
    public class SelectedEnableItemCollectionVM : SelectedItemCollectionVM<DatasetViewState>
    {
        public SelectedEnableItemCollectionVM(System.Collections.Generic.IEnumerable<DatasetViewState> items)
            : base(items)
        {
        }

        /// <summary>
        /// Overrides the container factory so every item gets the wrapper that carries IsEnabled.
        /// </summary>
        protected override SelectedItemVM<DatasetViewState> GetItemContainer(DatasetViewState item)
        {
            SelectedEnableItemVM retval = new SelectedEnableItemVM();
            retval.Item = item;

            return retval;
        }
    }

    public class SelectedEnableItemVM : SelectedItemVM<DatasetViewState>
    {
        private bool _IsEnabled = true;
        public bool IsEnabled 
        {  
            get { return _IsEnabled; }
            set
            {
                if (value != _IsEnabled)
                {
                    _IsEnabled = value;
                    base.OnPropertyChanged("IsEnabled");
                }
            }
        }
    }
}
