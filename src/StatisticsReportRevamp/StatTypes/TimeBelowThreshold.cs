/*
 * Reports how long the clipped data stays at or below a threshold held in this statistic's own
 * unit. The threshold is converted into the view's unit, and DurationCalculator sums the time of
 * matching samples; appendUnit is ignored.
 */
using System;
using System.Linq;
using System.Text;
using LORRIRIA.Helper_Classes;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class TimeBelowThreshold : SingleUnitDoubleStatistic
    {
        protected override string NameResource
        {
            get { return "Statistic_TimeBelowThreshold"; }
        }

        protected override string DescriptionResource
        {
            get { return "Statistic_TimeBelowThreshold_Desc"; }
        }

        protected override string FormattedNameResource
        {
            get { return "Statistic_TimeBelowThreshold_FormattedName"; }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Without a unit, or with one that cannot convert to the view unit by type or
            // AllConversionsEU, the result is a message.
            if ((Unit == null) || (!Unit.ConversionTypes.Contains(set.ViewState.Unit.Type) && !UnitExtensions.AllConversionsEU(Unit).Contains(set.ViewState.Unit)))
                return "Not applicable for this unit";
            var durCalc = new DurationCalculator(set);

            var localThreshold = Unit.Convert(Threshold, set.ViewState.Unit);
            // Inclusive: a value equal to the threshold counts as below.
            return durCalc.GetDuration(a => a <= localThreshold);
        }

        /// <summary>
        /// Copies Threshold and then Unit, so the Unit setter's conversion does not alter a
        /// threshold copied into a unitless instance.
        /// </summary>
        public override object Clone()
        {
            var toReturn = new TimeBelowThreshold();
            toReturn.Threshold = Threshold;
            toReturn.Unit = Unit;
            return toReturn;
        }
    }
}
