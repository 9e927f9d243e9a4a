using VelleNix;
using LORRIRIA.Reports;

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// The signal strength of one logger of a wireless network; a live view, not saved with reports.
    /// </summary>
    public class RSSIViewState : DatasetViewState
    {
        public RSSIViewState(Dataset signals, int logger)
            : base(signals, logger)
        {
        }
    }
}
