/*
 * Base for statistics that report the time from the first clipped sample until a subclass-defined
 * test first holds against a threshold kept in the statistic's own unit. The threshold is
 * converted into the view unit once, and IsThresholdReached decides direction. A message is
 * returned both for an unusable unit and when the threshold is never reached.
 */
using System;
using System.Linq;
using System.Text;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using MTCommon.Extensions;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class TimeToThresholdStatistic : SingleUnitDoubleStatistic
    {
        protected abstract bool IsThresholdReached(double value, double threshold);

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if ((Unit == null) || (!Unit.ConversionTypes.Contains(set.ViewState.Unit.Type) && !UnitExtensions.AllConversionsEU(Unit).Contains(set.ViewState.Unit)))
                return "Not applicable for this unit";
            var runningSpan = TimeSpan.Zero;
            // Starting at the first sample's time makes the first iteration add zero, so a match
            // at StartIndex returns TimeSpan.Zero.
            var prevTime = set.ViewState.Time[set.StartIndex].ToUniversalTime();
            var localThreshold = Unit.Convert(Threshold, set.ViewState.Unit);
            DateTime curTime;

            for (var i = set.StartIndex; i < set.EndIndex; i++)
            {
                curTime = set.ViewState.Time[i].ToUniversalTime();
                // The running sum equals Time[i] − Time[StartIndex]; samples at 0, 10 and 25 s,
                // matching at the third, give 10 + 15 = 25 s.
                runningSpan += (curTime - prevTime);
                if (IsThresholdReached(set.ViewState.Values[i].Value, localThreshold))
                    return runningSpan;

                prevTime = curTime;
            }

            // Reaching EndIndex without a match returns the same text as an incompatible unit.
            return "Not applicable for this unit";
        }
    }
}
