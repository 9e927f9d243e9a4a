/*
 * Reports the standard deviation of the sample values as a percentage of their average, rounded to
 * two decimals.
 */
using MTCommon.Extensions;
using LORRIRIA.Reports.Statistics;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class RelativeStandardDeviationStatistics : Statistic
    {
        protected override string NameResource
        {
            get { return "RelativeStandardDeviationStatisticsName"; }
        }

        protected override string DescriptionResource
        {
            get { return "RelativeStandardDeviationStatisticsDescription"; }
        }

        public override object GetResult(LORRIRIA.Reports.Statistics.ClippedDatasetVM set, bool appendUnit)
        {
            // Average throws on an empty sequence, so the empty case returns "--" first.
            if (set.Values.Count == 0) return "--";

            double standardDeviation =
                (from a in set.Values
                 select a.Value).StandardDeviation();
            double average =
                    (from a in set.Values
                     select a.Value).Average();

            // A standard deviation of 0.5 and an average of 10 give 5, and an average of zero
            // gives an infinite or NaN result from double division. Concatenating with a string
            // always makes the result a string, and " %" is added only when appendUnit is set.
            return Math.Round(100 * standardDeviation / average, 2) + (appendUnit ? " %" : "");
        }
    }
}
