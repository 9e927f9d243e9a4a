/*
 * An abstract base that adds an UpperThreshold to the Threshold and Unit inherited from
 * SingleUnitDoubleStatistic. The upper value takes part in name formatting and in unit conversion
 * alongside the lower threshold.
 */
using System;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class DoubleUnitDoubleStatistic : SingleUnitDoubleStatistic
    {
        #region Properties
        private double _upperThreshold;
        public double UpperThreshold
        {
            get
            {
                return _upperThreshold;
            }
            set
            {
                // An equal value returns early, so no notification or recalculation follows.
                if (value == _upperThreshold)
                    return;

                _upperThreshold = value;
                OnPropertyChanged("UpperThreshold");
                OnCalculationChanged();
            }
        }
        #endregion

        /// <summary>
        /// The format placeholders are {0} for the lower threshold, {1} for the upper threshold and
        /// {2} for the unit label.
        /// </summary>
        protected override string GetFormattedName(string format)
        {
            return string.Format(format, Threshold, UpperThreshold, Unit.GetLabelOrDefault());
        }

        protected override void CalculateThresholdValues(Unit oldUnit, Unit newUnit)
        {
            base.CalculateThresholdValues(oldUnit, newUnit);

            // This assignment goes through the setter after the base conversion, so a real change
            // raises UpperThreshold and OnCalculationChanged.
            UpperThreshold = oldUnit.Convert(UpperThreshold, newUnit);
        }
    }
}
