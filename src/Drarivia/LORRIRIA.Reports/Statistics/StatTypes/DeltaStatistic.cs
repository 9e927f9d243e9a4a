/*
 * Reports the difference between the last and first values of a clipped dataset. The result is
 * formatted with the dataset's view state and, when requested, its unit.
 */
using System;
using System.Linq;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class DeltaStatistic : Statistic
    {
        #region Properties
        #region IStatistic Properties
        protected override string NameResource => LORRIRIA.Properties.StatisticsRes.Delta;
        protected override string DescriptionResource => LORRIRIA.Properties.StatisticsRes.DeltaLong;
        #endregion
        #endregion

        #region IStatistic Methods
        /// <summary>
        /// Calculates the Delta temperature for the set
        /// </summary>
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // First and Last throw on an empty sequence, so the guard must come first.
            if (set.Values.Count == 0)
                return LORRIRIA.Properties.Resources.NoValuesInSet;

            // For example, 20, 25, 18 gives −2, and a single value gives 0.
            return Statistic.FormatDouble(set.ViewState, set.Values.Last().Value - set.Values.First().Value, appendUnit);
        }
        #endregion
    }
}
