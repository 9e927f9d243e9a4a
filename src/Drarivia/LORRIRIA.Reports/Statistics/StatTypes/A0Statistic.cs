/*
 * A sterilization statistic that supplies only its own name and description resources, so its
 * calculation comes from the SterilizationStatistic base. Clone copies Tmin, Tref, Z and
 * trefSeconds into a new instance.
 */
using System;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class A0Statistic : SterilizationStatistic
    {
        #region Properties
        #region IStatistic Properties
        protected override string NameResource => LORRIRIA.Properties.StatisticsRes.A0;
        protected override string DescriptionResource => LORRIRIA.Properties.StatisticsRes.A0Long;
        #endregion
        #endregion

        #region Clone
        public override object Clone()
        {
            A0Statistic clone = new A0Statistic()
            {
                Tmin = Tmin,
                Tref = Tref,
                Z = Z,
                trefSeconds = trefSeconds
            };

            // This runs only after all four values are in place, so any notification the clone
            // raises reflects the copied parameters.
            clone.OnCalculationChanged();

            return clone;
        }
        #endregion
    }
}
