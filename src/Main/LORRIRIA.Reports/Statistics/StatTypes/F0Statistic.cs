/*
 * Sterilization statistic variant that supplies only its own name and description resources and a
 * cloning method. The calculation and its Tmin, Tref, Z and trefSeconds settings come from
 * SterilizationStatistic.
 */
using System;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class F0Statistic : SterilizationStatistic
    {
        protected override string NameResource
        {
            get { return "F0StatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "F0StatisticDescription"; }
        }

        /// <summary>
        /// Copies the four calculation settings into a new instance, then raises the
        /// calculation-changed notification on the copy before returning it.
        /// </summary>
        public override object Clone()
        {
            var f0 = new F0Statistic
            {
                Tmin = this.Tmin,
                Tref = this.Tref,
                Z = this.Z,
                trefSeconds = this.trefSeconds
            };

            f0.OnCalculationChanged();
            return f0;
        }
    }
}
