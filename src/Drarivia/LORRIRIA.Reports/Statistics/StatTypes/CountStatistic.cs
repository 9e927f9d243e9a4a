using System;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class CountStatistic : Statistic
    {
        #region Properties
        #region IStatistic Properties
        protected override string NameResource => LORRIRIA.Properties.StatisticsRes.RecordsCount;
        protected override string DescriptionResource => LORRIRIA.Properties.StatisticsRes.RecordsCountLong;
        #endregion
        #endregion

        #region IStatistic Methods
        /// <summary>
        /// Gets the count of temperature reportings between the start and end
        /// </summary>
        /// <returns>The number of values in the set.</returns>
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // There is no empty check here. An empty set returns 0 as an int rather than the
            // no-values message, and appendUnit is ignored.
            return set.Values.Count;
        }
        #endregion
    }
}
