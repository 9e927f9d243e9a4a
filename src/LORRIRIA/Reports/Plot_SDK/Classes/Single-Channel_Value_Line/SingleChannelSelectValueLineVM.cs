using System.Windows;
using MTControls.ViewModels;
using MTControls.Helpers;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// ViewModel used to contain the properties for a <see cref="SelectValueLineVM"/> at the points it was a 
    /// <see cref="SingleChannelCalculatedValueLine"/> object.
    /// </summary>
    public class SingleChannelSelectValueLineVM : ChannelSelectValueLineVM
    {
        private SelectedItemVM2<DataGraphProvider> _selectedChannel;

        public SingleChannelSelectValueLineVM(SingleChannelCalculatedValueLine item, System.Collections.Generic.IEnumerable<DataGraphProvider> channels)
            : base(item, channels)
        {
            // This sets the field directly, so the line's Channel is not written back. If no entry
            // matches, it stays null.
            foreach (var channel in ChannelsVM.Items)
                if (channel.Item == item.Channel)
                    _selectedChannel = channel;
        }

        /// <summary>
        /// The visible item that indicates the channel that is selected for the value line
        /// </summary>
        public SelectedItemVM2<DataGraphProvider> SelectedChannel
        {
            get { return _selectedChannel; }
            set
            {
                if (_selectedChannel == value)
                    return;

                _selectedChannel = value;

                // Update the underlying single channel data with the selected channel
                (Item as SingleChannelCalculatedValueLine).Channel = _selectedChannel.Item;

                OnPropertyChanged("SelectedChannel");
            }
        }
    }
}
