/*
 * A time-to-threshold statistic for a falling signal. It supplies the IsThresholdReached
 * comparison declared by TimeToThresholdStatistic, together with its own name, formatted-name and
 * description resources. Clone copies Threshold and Unit into a new instance.
 */
using System;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public sealed class DescendingTimeToThresholdStatistic : TimeToThresholdStatistic
    {
        #region Properties

        #region IStatistic Properties
        protected override string NameResource => LORRIRIA.Properties.StatisticsRes.Descending;

        protected override string FormattedNameResource => LORRIRIA.Properties.StatisticsRes.DescendingFormat;

        protected override string DescriptionResource => LORRIRIA.Properties.StatisticsRes.DescendingLong;
        #endregion

        #endregion

        /// <summary>
        /// The test is inclusive, so a value exactly on the threshold counts as reached. For
        /// example, 4.0 against a threshold of 4.0 returns true, and 4.1 returns false.
        /// </summary>
        protected override bool IsThresholdReached(double value, double threshold)
        {
            return value <= threshold;
        }

        #region Clone
        public override object Clone()
        {
            DescendingTimeToThresholdStatistic clone = new DescendingTimeToThresholdStatistic()
            {
                Threshold = Threshold,
                Unit = Unit
            };
            return clone;
        }
        #endregion
    }
}
