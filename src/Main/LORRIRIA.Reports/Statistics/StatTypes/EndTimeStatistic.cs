/*
 * Reports the timestamp of the last sample, limited to the visible date range when one is shown.
 * The result is a DateTime, or the string "--" when there is no timestamp to report.
 */
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class EndTimeStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "EndTimeStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "EndTimeStatisticDescription"; }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            DateTime time;


            // With no timestamps at all there is nothing to report.
            if (set.ViewState.Time.Count > 0)
            {
                if (set.DateRange.Visible)
                {
                    DateTime startDateUtc = (time = set.DateRange.StartDate).ToUniversalTime();
                    DateTime endDateUtc = set.DateRange.EndDate.ToUniversalTime();
                    // Samples and range bounds are compared in UTC, and both bounds are inclusive.
                    // LastOrDefault yields default(DateTime) when no sample falls inside the
                    // range, and the check below turns that into "--".
                    time = set.ViewState.Time.Select(a => a.ToUniversalTime()).LastOrDefault(a => a >= startDateUtc && a <= endDateUtc);
                    DateTime result = time.ToLocalTime();
                    if (time == default(DateTime)) return "--";
                    return result;
                }
                else
                {
                    // Without a visible range, the final timestamp is returned as stored, with no
                    // UTC conversion.
                    return set.ViewState.Time.Last();
                }
            }
            else
            {
                return "--";
            }
        }
    }
}
