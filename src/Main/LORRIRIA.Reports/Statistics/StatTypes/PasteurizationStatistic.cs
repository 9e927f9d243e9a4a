/*
 * Sterilization statistic variant with its own name, description and unit-label resources, which
 * turns off the display of additional data. The Tmin, Tref, Z and trefSeconds calculation settings
 * come from SterilizationStatistic and are copied by Clone.
 */
using System;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class PasteurizationStatistic : SterilizationStatistic
    {
        /// <summary>
        /// Always false for this type, so additional data is never offered for it.
        /// </summary>
        public override bool CanDisplayAdditionalData
        {
            get { return false; }
        }

        protected override string NameResource
        {
            get { return "PasteurizationStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "PasteStatisticDescription"; }
        }

        protected override string UnitLabel
        {
            get { return Properties.StatisticsRes.PasteurizationLabel; }
        }

        /// <summary>
        /// Copies the four calculation settings into a new instance and raises the
        /// calculation-changed notification on the copy before returning it.
        /// </summary>
        public override object Clone()
        {
            var p = new PasteurizationStatistic
            {
                Tmin = this.Tmin,
                Tref = this.Tref,
                Z = this.Z,
                trefSeconds = this.trefSeconds
            };

            p.OnCalculationChanged();
            return p;
        }
    }
}
