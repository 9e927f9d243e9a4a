using MTCommon;
using MTCommon.Extensions;
using VelleNix;
using VelleNix.Units;
using System;
using System.Linq;
using System.Text;
using VelleNix.Configuration;
using System.Windows;

namespace LORRIRIA.Wizards
{
    public class CalibrationModel : WizardSettingModel
    {
        private bool _isFirstOfUnitType;
        /// <summary>
        /// Gets or sets weather or not this setting is the first one for that unit type
        /// </summary>
        public bool IsFirstOfUnitType
        {
            get { return _isFirstOfUnitType; }
            set { _isFirstOfUnitType = value; OnPropertyChanged("IsFirstOfUnitType"); }
        }

        private CalibrationSetting _setting;
        /// <summary>
        /// Gets or sets the cal settings
        /// </summary>
        public CalibrationSetting Setting
        {
            get { return _setting; }
            set { _setting = value; OnPropertyChanged("Setting"); }
        }
    }

    public class CalibrationSetting : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Any edit to either scale recomputes gain and offset. The scales are never replaced, so
        /// these handlers stay attached for the object's whole life.
        /// </summary>
        public CalibrationSetting()
        {
            _expectedScale.PropertyChanged += Scale_PropertyChanged;
            _actualScale.PropertyChanged += Scale_PropertyChanged;
        }

        private Unit _unit;
        /// <summary>
        /// Gets or sets the current unit for the cal setting
        /// </summary>
        public Unit Unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged("Unit"); }
        }

        private double _gain = 1;
        /// <summary>
        /// Gets or sets the gain for the cal setting
        /// </summary>
        public double Gain
        {
            get { return _gain; }
            set { _gain = value; OnPropertyChanged("Gain"); }
        }

        private double _offset = 0;
        /// <summary>
        /// Gets or sets the offset for the cal setting
        /// </summary>
        public double Offset
        {
            get { return _offset; }
            set { _offset = value; OnPropertyChanged("Offset"); }
        }

        private VelleNix.Units.Scale _expectedScale = new VelleNix.Units.Scale();
        /// <summary>
        /// Gets or sets the expected scale for the cal
        /// </summary>
        public VelleNix.Units.Scale ExpectedScale
        {
            get { return _expectedScale; }
        }

        private VelleNix.Units.Scale _actualScale = new VelleNix.Units.Scale();
        /// <summary>
        /// Gets or sets the actual scale for the cal
        /// </summary>
        public VelleNix.Units.Scale ActualScale
        {
            get { return _actualScale; }
        }

        /// <summary>
        /// Gets or sets the thermocouple type
        /// Only used for reference
        /// </summary>
        internal ThermocoupleTypes ThermocoupleType { get; set; }

        /// <summary>
        /// Gets the ambient temperature. Only used for calculations.
        /// </summary>
        internal double AmbientTemperature { get; set; }

        /// <summary>
        /// Gets the ambient temperature unit
        /// </summary>
        internal Temperature AmbientTemperatureUnit { get; set; }

        /// <summary>
        /// Handles the propertychanged event from the Scales
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Scale_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CalculateGainOffset();
        }

        /// <summary>
        /// Converts the Scale values to the new unit then calculates the gain and offset
        /// </summary>
        /// <param name="toUnit"></param>
        internal void ConvertScaleUnit(Unit toUnit)
        {
            // Temperature to thermocouple voltage needs the thermocouple type and ambient
            // temperature, so both must be set before this call. Every other unit pair uses plain
            // unit conversion.
            if (_unit is Temperature && toUnit is VoltageTC)
            {
                var fromTemp = _unit as Temperature;
                var toTemp = toUnit as VoltageTC;

                _expectedScale.Low = fromTemp.ConvertReadingToVoltage(_expectedScale.Low, ThermocoupleType, AmbientTemperature, AmbientTemperatureUnit, toTemp);
                _expectedScale.High = fromTemp.ConvertReadingToVoltage(_expectedScale.High, ThermocoupleType, AmbientTemperature, AmbientTemperatureUnit, toTemp);

                _actualScale.Low = fromTemp.ConvertReadingToVoltage(_actualScale.Low, ThermocoupleType, AmbientTemperature, AmbientTemperatureUnit, toTemp);
                _actualScale.High = fromTemp.ConvertReadingToVoltage(_actualScale.High, ThermocoupleType, AmbientTemperature, AmbientTemperatureUnit, toTemp);
            }
            else
            {
                _expectedScale.Low = _unit.Convert(_expectedScale.Low, toUnit);
                _expectedScale.High = _unit.Convert(_expectedScale.High, toUnit);

                _actualScale.Low = _unit.Convert(_actualScale.Low, toUnit);
                _actualScale.High = _unit.Convert(_actualScale.High, toUnit);
            }

            // Unit changes only after all four values are converted, because the conversions above
            // read _unit as the source unit.
            Unit = toUnit;

            // Recomputed once more, now that all four values share the new unit.
            CalculateGainOffset();
        }

        /// <summary>
        /// Calculate the gain and offset based on the high and low scales
        /// </summary>
        private void CalculateGainOffset()
        {
            // Gain is the slope from expected to actual. For example, expected 1..11 and actual
            // 4..24 give gain 20/10 = 2. If expected High equals Low, the double division is by
            // zero and gives infinity or NaN, not an exception.
            Gain = MathExtensions.Round((ActualScale.High - ActualScale.Low) / (ExpectedScale.High - ExpectedScale.Low), 12);
            // Uses the already rounded Gain, so Gain must be assigned first. Continuing the
            // example, offset is -2*1+4 = 2, so actual = 2*expected + 2.
            Offset = MathExtensions.Round((-Gain * ExpectedScale.Low + ActualScale.Low), 12);
        }
    }
}
