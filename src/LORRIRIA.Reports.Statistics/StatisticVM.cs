/*
 * Wraps a Statistic for binding; the constructor only passes it to the base view model.
 */
using MTControls.ViewModels;
using LORRIRIA.Reports.Statistics.StatTypes;

namespace LORRIRIA.Reports.Statistics
{
    public partial class StatisticVM : ViewModelBase<Statistic>
    {
        public StatisticVM(Statistic item)
            : base(item)
        {
        }
    }
}
