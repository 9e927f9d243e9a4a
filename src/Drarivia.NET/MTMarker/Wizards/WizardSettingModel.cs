/*
 * Bindable model for wizard settings, holding the IsGainOffset flag, a channel number and a
 * reference channel. Each setter stores its value and raises PropertyChanged with its property
 * name, even when the value has not changed.
 */
using MTCommon;
using VelleNix.Channels;

namespace LORRIRIA.Wizards
{
    public class WizardSettingModel : NotifyPropertyChangedBase
    {
        private bool _isGainOffset;

        private int _channelIndex;

        private Channel _referenceChannel;

        public bool IsGainOffset
        {
            get { return this._isGainOffset; }
            set
            {
                this._isGainOffset = value;
                this.OnPropertyChanged("IsGainOffset");
            }
        }

        /// <summary>
        /// The backing field is _channelIndex, but notifications use the name ChannelNumber, which
        /// is the name bindings must use.
        /// </summary>
        public int ChannelNumber
        {
            get { return this._channelIndex; }
            set
            { 
                this._channelIndex = value;
                this.OnPropertyChanged("ChannelNumber");
            }
        }

        public Channel ReferenceChannel
        {
            get { return this._referenceChannel; }
            set
            {
                this._referenceChannel = value;
                this.OnPropertyChanged("ReferenceChannel");
            }
        }
    }
}
