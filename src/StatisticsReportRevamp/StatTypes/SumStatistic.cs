/*
 * Sums the clipped values when the view's base unit is acceleration or rate. Rate values are first
 * converted to the rate unit's reference unit, and that unit's label is appended; other values are
 * summed as they are in the view unit.
 */
using System;
using System.Linq;
using System.Text;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Helper_Classes;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class SumStatistic : Statistic
    {
        protected override string NameResource
        {
            get { return "Statistic_Sum"; }
        }

        protected override string DescriptionResource
        {
            get { return "Statistic_Sum_Desc"; }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Applicability is judged on ViewBaseUnit.Base, while the conversion below depends on
            // whether the concrete Unit is a RateUnit.
            if (set.ViewState.ViewBaseUnit.Base != UnitBase.Acceleration && set.ViewState.ViewBaseUnit.Base != UnitBase.Rate)
                return "Not applicable for this unit";
            if (set.Values.Count == 0) return "N/A";

            var values = set.Values.Select(a => a.Value);
            Unit quantityUnit;
            if (set.ViewState.Unit is RateUnit)
            {
                quantityUnit = (set.ViewState.Unit as RateUnit).RateReferenceUnit;
                // Deferred query; the conversion runs when Sum enumerates it.
                values = values.Select(a => set.ViewState.Unit.Convert(a, quantityUnit));
            }
            else
                quantityUnit = set.ViewState.Unit;

            // Printed with the default ToString, without rounding or the view's format.
            var toReturn = values.Sum().ToString();
            if (appendUnit)
                toReturn += " " + quantityUnit.Label;

            return toReturn;
        }
    }
}
