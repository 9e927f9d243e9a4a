/*
 * Lets a view pick the single source channel of a math channel. ChannelsView lists only channels
 * whose base unit converts to temperature, and setting SelectedChannel moves the math channel's
 * dataset link to the chosen channel.
 */
using System.Linq;
using System.ComponentModel;
using VelleNix.Units;
using VelleNix;

namespace LORRIRIA.Reports.DSViewStates
{
    public class SingleChannelMathChannelVM : MathChannelVM<SingleMathChannel>
    {
        public SingleChannelMathChannelVM(SingleMathChannel mathChannel, System.Collections.Generic.IEnumerable<DatasetViewState> channels)
            : base(mathChannel, channels)
        {
            _channelsView = new System.Windows.Data.CollectionViewSource { Source = channels }.View;
            _channelsView.Filter = c => ((DatasetViewState)c).ViewBaseUnit.ConversionTypes.Contains(UnitType.Temperature); // the sterilization channels work from a temperature
            // The initial selection is searched in the unfiltered list and set on the field
            // directly, so no dataset is added or removed and no change is raised; if several
            // channels match, the last one wins.
            foreach (var channel in channels)
                if (mathChannel.HasDataset(channel.Dataset, channel.ChannelIndex))
                    _selectedChannel = channel;
        }

        private DatasetViewState _selectedChannel;
        private readonly ICollectionView _channelsView;
        public ICollectionView ChannelsView
        {
            get
            {
                return _channelsView;
            }
        }

        public DatasetViewState SelectedChannel
        {
            get { return _selectedChannel; }
            set
            {
                if (_selectedChannel != value)
                {
                    // The previous channel's dataset is removed before the new one is added;
                    // assigning null only removes it.
                    if (_selectedChannel != null)
                    {
                        MathChannel.RemoveDataset(_selectedChannel.Dataset, _selectedChannel.ChannelIndex);
                    }

                    if (value != null)
                    {
                        // Skips adding when the math channel already holds this dataset and
                        // channel index.
                        if (!MathChannel.HasDataset(value.Dataset, value.ChannelIndex))
                        {
                            MathChannel.AddDataset(value.Dataset, value.ChannelIndex);
                        }
                    }

                    _selectedChannel = value;

                    base.OnPropertyChanged("SelectedChannel");
                }
            }
        }
    }
}
