/*
 * Reports how long the clipped data stays between a lower Threshold and an UpperThreshold, both
 * held in this statistic's own unit. Both bounds are converted into the view's unit, and
 * DurationCalculator measures the time of samples inside the closed range; appendUnit is ignored.
 */
using System;
using System.Linq;
using System.Text;
using LORRIRIA.Helper_Classes;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public sealed class TimeWithinRangeStatistic : DoubleUnitDoubleStatistic
    {
        protected override string NameResource
        {
            get { return "Statistic_TimeWithinRange"; }
        }

        protected override string DescriptionResource
        {
            get { return "Statistic_TimeWithinRange_Desc"; }
        }

        protected override string FormattedNameResource
        {
            get { return "Statistic_TimeWithinRange_FormattedName"; }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Both bounds share one unit, so a single convertibility test covers them.
            if ((Unit == null) || (!Unit.ConversionTypes.Contains(set.ViewState.Unit.Type) && !UnitExtensions.AllConversionsEU(Unit).Contains(set.ViewState.Unit)))
                return "Not applicable for this unit";
            var durCalc = new DurationCalculator(set);

            var localLowerThreshold = Unit.Convert(Threshold, set.ViewState.Unit);
            var localUpperThreshold = Unit.Convert(UpperThreshold, set.ViewState.Unit);
            // Both ends inclusive; if the lower bound exceeds the upper, no sample satisfies the
            // test.
            return durCalc.GetDuration(a => a >= localLowerThreshold && a <= localUpperThreshold);
        }

        /// <summary>
        /// Both thresholds are copied before Unit, so the Unit setter's conversion sees the values
        /// copied from this instance.
        /// </summary>
        public override object Clone()
        {
            var toReturn = new TimeWithinRangeStatistic();
            toReturn.Threshold = Threshold;
            toReturn.UpperThreshold = UpperThreshold;
            toReturn.Unit = Unit;
            return toReturn;
        }
    }
}
