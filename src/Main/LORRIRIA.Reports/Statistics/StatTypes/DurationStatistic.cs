/*
 * Measures how much time a clipped dataset spans, from its first to its last sample timestamp, and
 * returns that TimeSpan as the result without any unit formatting.
 */
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using System;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class DurationStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "DurationStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "DurationStatisticDescription"; }
        }

        /// <summary>
        /// Reads the timestamps at StartIndex and at EndIndex - 1, so EndIndex is treated as one
        /// past the last sample. Both are converted to UTC so a daylight-saving shift between them
        /// cannot distort the span: 10:00 to 10:30 gives 30 minutes. An empty Values list gives a
        /// zero span.
        /// </summary>
        public static TimeSpan GetDuration(ClippedDatasetVM set)
        {
            if (set.Values.Count == 0) return new TimeSpan();

            DateTime lastDate = set.ViewState.Time[set.EndIndex - 1];
            DateTime lastDateUtc = lastDate.ToUniversalTime();
            DateTime date = set.ViewState.Time[set.StartIndex];
            return lastDateUtc - date.ToUniversalTime();
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            return GetDuration(set);
        }
    }
}
