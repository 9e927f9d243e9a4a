using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using MTControls.ViewModels;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// The properties of a value line calculated from channels that the user picks.
    /// </summary>
    public abstract class ChannelSelectValueLineVM : ValueLineVM
    {
        protected ChannelSelectValueLineVM(ValueLine item, IEnumerable<DataGraphProvider> channels)
            : base(item)
        {
            ChannelsVM = new ChannelsVM(channels);
            ChannelsView = new CollectionViewSource { Source = ChannelsVM.Items }.View;
            ChannelsView.Filter = a => FilterItem(((DGPSelectEnableItemVM)a).Item.View);
        }

        /// <summary>
        /// The graph's channels, each selectable.
        /// </summary>
        public ChannelsVM ChannelsVM { get; private set; }

        /// <summary>
        /// The channels that the line can be calculated from.
        /// </summary>
        public ICollectionView ChannelsView { get; private set; }

        protected virtual bool FilterItem(ViewStateBase channel)
        {
            return true;
        }
    }

    /// <summary>
    /// The channels of a graph, each selectable and enabled or not.
    /// </summary>
    public class ChannelsVM : SelectedItemCollectionVM2<DataGraphProvider>
    {
        public ChannelsVM(IEnumerable<DataGraphProvider> channels)
            : base(channels)
        {
        }

        protected override SelectedItemVM2<DataGraphProvider> GetItemContainer(DataGraphProvider item)
        {
            return new DGPSelectEnableItemVM(item);
        }
    }

    public class DGPSelectEnableItemVM : SelectedItemVM2<DataGraphProvider>
    {
        private bool _isEnabled = true;

        public DGPSelectEnableItemVM(DataGraphProvider item)
            : base(item)
        {
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                    return;
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }
    }
}
