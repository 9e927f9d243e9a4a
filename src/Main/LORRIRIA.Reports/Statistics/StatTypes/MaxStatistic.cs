/*
 * Reports the largest sample value of the clipped dataset, formatted through FormatDouble, or "--"
 * when the dataset is empty.
 */
using LORRIRIA.Reports.Statistics;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class MaxStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "MaxStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "MaxStatisticDescription"; }
        }

        public override object GetResult(LORRIRIA.Reports.Statistics.ClippedDatasetVM set, bool appendUnit)
        {
            // Enumerable.Max throws on an empty sequence, so the empty case is handled first.
            if (set.Values.Count == 0) return "--";
            return FormatDouble(set.ViewState, (from a in set.Values select a.Value).Max(), appendUnit);
        }
    }
}
