/*
 * Reports the most frequent sample value of the clipped dataset, formatted through FormatDouble,
 * or "--" when it is empty. The frequency logic is a generic static helper.
 */
using LORRIRIA.Reports.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class ModeStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "ModeStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "ModeStatisticDescription"; }
        }

        public override object GetResult(LORRIRIA.Reports.Statistics.ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0) return "--";
            return FormatDouble(set.ViewState, Mode((from a in set.Values select a.Value)), appendUnit);
        }

        /// <summary>
        /// Groups equal values and orders the groups by size, largest first. GroupBy keeps
        /// first-appearance order and OrderByDescending is stable, so on a tie the value seen first
        /// wins: {2,5,5,2} gives 2. Values are grouped by exact equality, and an empty input gives
        /// default(T).
        /// </summary>
        public static T Mode<T>(IEnumerable<T> values)
        {
            return (from a in values
                    group a by a into g

                   orderby g.Count() descending

                   select g.Key).FirstOrDefault();
        }
    }
}
