/*
 * Reports the value of the final sample in the clipped dataset, formatted through FormatDouble, or
 * the localized no-data text when there is no sample.
 */
using LORRIRIA.Reports.Statistics;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class LastValueStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "LastValueStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "LastValueStatisticDescription"; }
        }

        public override object GetResult(LORRIRIA.Reports.Statistics.ClippedDatasetVM set, bool appendUnit)
        {
            // LastOrDefault returns null for an empty Values list, which selects the no-data text
            // instead of throwing.
            var last = set.Values.LastOrDefault();

            return last == null ? LORRIRIA.Properties.StatisticsRes.StatisticNoData : FormatDouble(set.ViewState, last.Value, appendUnit);
        }
    }
}
