/*
 * Reports the spread between the largest and smallest sample values, formatted through
 * FormatDouble, or "--" when the dataset is empty.
 */
using LORRIRIA.Reports.Statistics;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class RowDeltaStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "RowDeltaStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "RowDeltaStatisticDescription"; }
        }

        public override object GetResult(LORRIRIA.Reports.Statistics.ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0) return "--";
            // Reads the values twice, once for Max and once for Min: readings of 3, 7 and 5 give 7
            // - 3 = 4.
            return FormatDouble(set.ViewState, (from a in set.Values select a.Value).Max() - (from a in set.Values select a.Value).Min(), appendUnit);
        }
    }
}
