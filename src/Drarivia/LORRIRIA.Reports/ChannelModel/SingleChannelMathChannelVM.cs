using System.ComponentModel;
using VelleNix.Units;
using VelleNix;
using VelleNix.Calibration;

namespace LORRIRIA.Reports.DSViewStates
{
    public class SingleChannelMathChannelVM : MathChannelVM<SingleMathChannel>
    {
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
                    if (_selectedChannel != null)
                    {
                        MathChannel.RemoveDataset(_selectedChannel.Dataset, _selectedChannel.ChannelIndex);
                    }

                    if (value != null)
                    {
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
