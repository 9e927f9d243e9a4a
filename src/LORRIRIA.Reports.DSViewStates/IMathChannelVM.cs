using System.Collections.Generic;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// The properties of a math channel while the user sets it up from the report's channels.
    /// </summary>
    public interface IMathChannelVM<out T> where T : ViewStateMathChannel
    {
        T MathChannel { get; }
        IEnumerable<DatasetViewState> ReportChannels { get; }
    }
}
