/*
 * Reports the median of the clipped dataset's sample values, formatted through FormatDouble, or
 * "--" for an empty dataset. The median itself is a public static helper usable on any sequence of
 * doubles.
 */
using LORRIRIA.Reports.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class MedianStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "MedianStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "MedianStatisticDescription"; }
        }

        public override object GetResult(LORRIRIA.Reports.Statistics.ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0) return "--";
            return FormatDouble(set.ViewState, Median(from a in set.Values select a.Value), appendUnit);
        }

        /// <summary>
        /// Sorts the values and takes the middle one for an odd count, or the mean of the two
        /// middle ones for an even count: {3,1,2} gives 2, and {4,1,3,2} gives (3+2)/2 = 2.5. The
        /// input must not be empty, because a zero length is even and reads index -1. The sequence
        /// is enumerated several times, and the sorted query is evaluated again for each ElementAt.
        /// </summary>
        public static double Median(IEnumerable<double> values)
        {
            int len = values.Count();
            int mid = values.Count() / 2;

            IOrderedEnumerable<double> orderedValues = from a in values orderby a select a;
            double median;

            if (len % 2 == 1)
            {
                median = orderedValues.ElementAt(mid);
            }
            else
            {
                median = (orderedValues.ElementAt(mid) + orderedValues.ElementAt(mid - 1)) / 2.0;
            }
            return median;
        }
    }
}
