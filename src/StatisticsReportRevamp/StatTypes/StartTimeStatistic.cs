/*
 * Reports the first sample time of a clipped dataset, or "N/A" when the view has no times or none
 * falls in the visible date range.
 */
using System;
using System.Linq;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class StartTimeStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "Statistic_StartTime"; }
        }

        protected override string DescriptionResource
        {
            get { return "Statistic_StartTime_Desc"; }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.ViewState.Time.Count > 0)
            {
                // With a visible date range, the result is the first time between StartDate and
                // EndDate inclusive.
                if (set.DateRange.Visible)
                {
                    var startDateUtc = set.DateRange.StartDate.ToUniversalTime();
                    var endDateUtc = set.DateRange.EndDate.ToUniversalTime();
                    // All three values are compared in UTC so local and UTC DateTime kinds do not
                    // skew the range test.
                    var startTimeUtc = set.ViewState.Time.Select(a => a.ToUniversalTime())
                        .FirstOrDefault(a => a >= startDateUtc && a <= endDateUtc);
                    // FirstOrDefault yields default(DateTime) when nothing matched, which maps to
                    // "N/A"; a match is converted back to local time.
                    return startTimeUtc == default(DateTime) ? "N/A" : (object) startTimeUtc.ToLocalTime();
                }
                else
                    return set.ViewState.Time.First();
            } else
                return "N/A";
        }
    }
}
