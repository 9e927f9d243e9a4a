/*
 * Sums every positive step between consecutive values in a clipped dataset. The total is formatted
 * with the dataset's view state and, when requested, its unit.
 */
using System;
using System.Linq;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class CumulativeGainStatistic : Statistic
    {
        #region Properties
        #region IStatistic Properties
        protected override string NameResource => LORRIRIA.Properties.StatisticsRes.Gain;
        protected override string DescriptionResource => LORRIRIA.Properties.StatisticsRes.GainLong;
        #endregion
        #endregion

        #region IStatistic Methods
        /// <summary>
        /// Returns the sum of all increases between consecutive values in the set
        /// </summary>
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
                return LORRIRIA.Properties.Resources.NoValuesInSet;

            // Seeding previous with the first value makes the first loop pass a zero difference,
            // so that pass adds nothing.
            double previous = set.Values[0].Value;
            double current;
            double gain = 0.0;

            foreach (var item in set.Values.Select(a => a.Value))
            {
                current = item;
                
                double difference = current - previous;
                // Only rises count. For example, 10, 15, 12, 14 gives 5 + 2 = 7 and ignores the
                // drop of 3, so the result is never negative.
                if (difference > 0.0)
                    gain += difference;

                previous = current;
            }

            return Statistic.FormatDouble(set.ViewState, gain, appendUnit);
        }
        #endregion
    }
}
