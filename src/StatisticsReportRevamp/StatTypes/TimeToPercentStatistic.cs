/*
 * Measures the time from the visible range start until the clipped data first reaches a point set
 * as a percentage of the way from its minimum to its maximum. Threshold is that percentage, and
 * the value's unit does not matter because min and max come from the same data. Returns
 * TimeSpan.Zero when the level is never reached.
 */
using System;
using System.Linq;
using LORRIRIA.Reports.DSViewStates;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class TimeToPercentStatistic : SingleDoubleStatistic
    {
        protected override string NameResource
        {
            get { return "Statistic_TimeToPercent"; }
        }

        protected override string DescriptionResource
        {
            get { return "Statistic_TimeToPercent_Desc"; }
        }

        protected override string FormattedNameResource
        {
            get { return "Statistic_TimeToPercent_FormattedName"; }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0) return "N/A";

            var max = set.Values.Max(a => a.Value);
            double low;
            double temperature;
            TimeSpan toReturn;
            low = set.Values.Min(a => a.Value);
            // Example: min 20, max 120, Threshold 50 gives 100 × 0.5 + 20 = 70; a Threshold of 0
            // matches the first sample.
            temperature = (max - low) * (Threshold / 100) + low;
            // Scans raw view samples from StartIndex up to EndIndex, exclusive.
            for (var i = set.StartIndex; i < set.EndIndex; i++)
            {
                if (set.ViewState.Values[i].Value >= temperature)
                {
                    // Measured from DateRange.StartDate in UTC, not from the first sample time.
                    toReturn = set.ViewState.Time[i].ToUniversalTime() - set.DateRange.StartDate.ToUniversalTime();
                    return toReturn;
                }
            }

            // Never reaching the level yields the same value as reaching it right at the range
            // start.
            return TimeSpan.Zero;
        }
        /// <summary>
        /// Copies only Threshold and raises CalculationChanged on the new instance.
        /// </summary>
        public override object Clone()
        {
            var toReturn = new TimeToPercentStatistic();
            toReturn.Threshold = Threshold;
            toReturn.OnCalculationChanged();
            return toReturn;
        }
    }
}
