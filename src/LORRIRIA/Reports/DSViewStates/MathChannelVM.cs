/*
 * Shared base for the math channel editor view models. It holds the edited channel and the
 * report's dataset channels passed at construction, both readonly, so each instance stays bound to
 * one channel.
 */
using VelleNix.Units;
using MTCommon;
using MTControls.ViewModels;
using System.Collections.Generic;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class MathChannelVM<T> : NotifyPropertyChangedBase, IMathChannelVM<T> where T : ViewStateMathChannel
    {
        private readonly T mathChannel;
        private readonly IEnumerable<DatasetViewState> reportChannels;
        /// <summary>
        /// The channels sequence is stored as given, not copied.
        /// </summary>
        public MathChannelVM(T mathChannel, IEnumerable<DatasetViewState> channels)
        {
            this.mathChannel = mathChannel;
            this.reportChannels = channels;
        }

        public T MathChannel
        {
            get
            {
                return mathChannel;
            }
        }

        public IEnumerable<DatasetViewState> ReportChannels
        {
            get
            {
                return reportChannels;
            }
        }
    }
}
