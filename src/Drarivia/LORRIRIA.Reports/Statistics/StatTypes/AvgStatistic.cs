/*
 * Reports the arithmetic mean of the values in a clipped dataset. The result is formatted through
 * Statistic.FormatDouble with the dataset's view state and, when requested, its unit.
 */
using System;
using System.Linq;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class AvgStatistic : Statistic
    {
        #region Properties
        #region IStatistic Properties
        protected override string NameResource => LORRIRIA.Properties.StatisticsRes.Average;
        protected override string DescriptionResource => LORRIRIA.Properties.StatisticsRes.AverageLong;
        #endregion
        #endregion

        #region IStatisticsVM
        /// <summary>
        /// Calculates the average temperature for the set
        /// </summary>
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // LINQ Average throws on an empty sequence, so an empty set returns the no-values
            // message text instead of a number.
            if (set.Values.Count == 0)
                return LORRIRIA.Properties.Resources.NoValuesInSet;

            // For example, values 20, 22 and 27 give 23.
            return Statistic.FormatDouble(set.ViewState, set.Values.Average(a => a.Value), appendUnit);
        }
        #endregion
    }
}
