/*
 * Returns the standard deviation of the clipped values, or "N/A" for an empty set.
 */
using System;
using System.Linq;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Helper_Classes;
using MTCommon.Extensions;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class StdDevStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "Statistic_StdDev"; }
        }

        protected override string DescriptionResource
        {
        	get { return "Statistic_StdDev_Desc"; }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
                return "N/A";

            var toReturn = set.Values.Select(a => a.Value).StandardDeviation();
            // Uses the high-precision format rather than the view's value format.
            return FormatHighPrecisionDouble(set.ViewState, toReturn, appendUnit);
        }
    }
}
