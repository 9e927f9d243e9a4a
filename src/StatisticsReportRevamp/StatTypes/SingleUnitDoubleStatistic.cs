/*
 * Adds a unit to a single-threshold statistic so the threshold value is tied to a measurement
 * unit. Setting Unit converts the stored Threshold from the old unit to the new one when both are
 * non-null and a conversion exists, then raises property and calculation change notifications.
 * Subclasses can override CalculateThresholdValues to convert additional values. SetUnitDefault
 * assigns a unit only while none is set.
 */
using System;
using System.Linq;
using System.Text;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class SingleUnitDoubleStatistic : SingleDoubleStatistic, ISetUnitDefault
    {
        /// <summary>
        /// Null until a unit is assigned; a null unit skips threshold conversion.
        /// </summary>
        private Unit _Unit;
        public Unit Unit
        {
            get { return _Unit; }
            set
            {
                if (value == _Unit) return;

                Unit old = _Unit;

                _Unit = value;
                // Conversion runs after the field is updated but before notifications, so
                // listeners already see the threshold in the new unit.
                ConvertThresholds(old, value);

                OnPropertyChanged("Unit");
                OnCalculationChanged();
            }
        }

        protected override string GetFormattedName(string format)
        {
            return string.Format(format, Threshold, Unit.GetLabelOrDefault());
        }

        private void ConvertThresholds(Unit oldUnit, Unit newUnit)
        {
            // A first assignment from null keeps the threshold number unchanged, with no
            // conversion.
            if ((oldUnit == null) || (newUnit == null)) return; //Nothing to convert if we don't have both units

            // The threshold is converted if the new unit's type is in the old unit's
            // ConversionTypes, or if the new unit appears in AllConversionsEU of the old one.
            if (!oldUnit.ConversionTypes.Contains(newUnit.Type) &&
                !UnitExtensions.AllConversionsEU(oldUnit).Contains(newUnit))
                return; //Do nothing if our units don't have conversions between each other

            CalculateThresholdValues(oldUnit, newUnit);
        }

        /// <summary>
        /// Virtual so subclasses with more than one threshold can convert every value.
        /// </summary>
        protected virtual void CalculateThresholdValues(Unit oldUnit, Unit newUnit)
        {
            Threshold = oldUnit.Convert(Threshold, newUnit);
        }

        /// <summary>
        /// Leaves a user-chosen unit untouched; a null toSet while Unit is null raises no
        /// notifications.
        /// </summary>
        public void SetUnitDefault(Unit toSet)
        {
            if (Unit == null)
                Unit = toSet;
        }
    }
}
