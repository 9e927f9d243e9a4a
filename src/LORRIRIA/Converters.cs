/*
 * Converts a channel reading into the user's preferred unit for display through a multi-binding,
 * and maps an edited value back to the channel's own unit. Convert reads the reading, the channel,
 * an optional reading interval, an engineering-unit status and a precision from the binding
 * values. It picks the target unit with GetPreferenceUnit, snaps the result to the channel's
 * resolution step and rounds it. It stores the channel, the source and target units, the
 * display-unit flag and the interval in fields. ConvertBack reuses those fields, so it depends on
 * an earlier successful Convert on the same instance.
 */
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace LORRIRIA
{
    public class UnitConverter : IMultiValueConverter
    {
        #region local variables

        /// <summary>
        /// Fields written by Convert and read back by ConvertBack; a shared converter instance
        /// keeps the values from its most recent Convert call.
        /// </summary>
        private Channel channel;

        private Unit toUnit;
        private Unit fromUnit;
        private bool useDisplayUnit;
        private double readingIntervalSeconds;
        private bool engUnitEnabled;

        #endregion local variables

        #region IMultiValueConvert Implementation

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="values">The values produced by the binding sources.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must parse as a bool: "true" converts from the channel's display unit,
            // and "false" converts from its sensor unit.
            if (values[0] == null || values[1] == null || parameter == null || !bool.TryParse(parameter.ToString(), out this.useDisplayUnit))
            {
                return null;
            }

            // Cleared before the channel checks, so a call rejected below leaves no target unit
            // from an earlier call.
            this.toUnit = null;

            this.channel = values[1] as Channel;
            
            double reading = 0;
            if (this.channel == null || !double.TryParse(values[0].ToString(), out reading))
            {
                return null;
            }

            // With fewer than three values, the interval from the previous call on this instance
            // stays in effect; an unparseable third value gives 1 second.
            if (values.Length >= 3)
            {
                if (!double.TryParse(values[2].ToString(), out this.readingIntervalSeconds))
                {
                    this.readingIntervalSeconds = 1;
                }
            }

            if (values.Length >= 4 && values[3] != null && values[3] is VelleNix.Configuration.EngineeringUnitStatus)
            {
                this.engUnitEnabled = (values[3] as VelleNix.Configuration.EngineeringUnitStatus).Enabled;
            }
            else
            {
                this.engUnitEnabled = false;
            }

            this.toUnit = GetPreferenceUnit(this.channel, this.useDisplayUnit, this.engUnitEnabled);
            
            // Precision defaults to 2 when fewer than five values are bound; an unparseable fifth
            // value falls back to the target unit's RoundDigits.
            int precision = 2;
            if (values.Length >= 5 && !int.TryParse(values[4].ToString(), out precision))
            {
                precision = this.toUnit.RoundDigits;
            }

            double lsb = 0;
            // Thermocouple channels measure resolution against their display unit, and other
            // channels against their sensor unit.
            Unit displayUnit = this.channel.HasThermocouple ? this.channel.DisplayUnit : this.channel.SensorUnit;
            // When there is no conversion path and engineering units are off, the step is just one
            // unit in the last kept digit, e.g. precision 2 gives lsb 0.01.
            if (!displayUnit.ConversionTypes.Contains(this.toUnit.Type) && !this.engUnitEnabled)
            {
                lsb = Math.Pow(10, -precision);
            }
            else
            {
                List<object> arguments = new List<object>();

                arguments.AddRange(displayUnit.GetChannelUnitConversionArguments(this.toUnit, this.channel));

                if (this.toUnit is VelleNix.Units.RateUnit || (this.toUnit is VelleNix.Units.EngineeringUnit && (this.toUnit as VelleNix.Units.EngineeringUnit).ReferenceUnit is VelleNix.Units.RateUnit))
                {
                    arguments.Add(this.readingIntervalSeconds);
                }

                // lsb is the size of one resolution step expressed in the target unit, and the
                // precision comes from that step size.
                lsb = this.channel.Resolution * displayUnit.GetRelativeGain(this.toUnit, arguments.ToArray());
                precision = lsb.GetPrecision();

                // An engineering unit whose step needs no decimals takes its precision from
                // converting 1 source unit instead, and the step becomes the matching power of
                // ten.
                if (this.toUnit is VelleNix.Units.EngineeringUnit && precision == 0)
                {
                    precision = Math.Max(precision, displayUnit.Convert(1, this.toUnit, arguments.ToArray()).GetPrecision());
                    lsb = Math.Pow(10, -precision);
                }
            }

            if (this.useDisplayUnit)
            {
                this.fromUnit = this.channel.DisplayUnit;
            }
            else
            {
                this.fromUnit = this.channel.SensorUnit;
            }

            List<object> args = new List<object>();
            args.AddRange(this.fromUnit.GetChannelUnitConversionArguments(this.toUnit, this.channel));
            // Only thermocouple readings taken from the sensor unit need the thermocouple type as
            // an extra conversion argument; non-thermocouple readings are rounded by the channel
            // before conversion.
            if (this.channel.HasThermocouple)
            {
                if (!this.useDisplayUnit)
                {
                    args.Add((this.channel as IThermocoupleChannel).ThermocoupleType);
                }
            }
            else
            {
                reading = this.channel.Round(reading);
            }

            // Temperature source units get two more arguments, 0 and the Celsius instance, added
            // after any thermocouple type.
            if (this.fromUnit is ITemp)
            {
                args.Add(0);
                args.Add(TemperatureC.Instance);
            }

            // Rate targets, including engineering units based on a rate unit, take the reading
            // interval as their last argument.
            if (this.toUnit is VelleNix.Units.RateUnit || (this.toUnit is VelleNix.Units.EngineeringUnit && (this.toUnit as VelleNix.Units.EngineeringUnit).ReferenceUnit is VelleNix.Units.RateUnit))
            {
                args.Add(this.readingIntervalSeconds);
            }

            // Math.Round(double, int) throws for digit counts outside 0 to 15, so the precision is
            // clamped into that range.
            precision = Math.Max(precision, 0);
            precision = Math.Min(precision, 15);

            reading = this.fromUnit.Convert(reading, this.toUnit, args.ToArray());

            // Snaps to the nearest whole step: with lsb 0.05, a reading of 1.23 gives 24.6, which
            // rounds to 25 and becomes 1.25; the final round trims floating-point residue.
            reading = Math.Round(reading / lsb, 0) * lsb;

            return Math.Round(reading, precision);
        }

        /// <summary>
        /// Returns the channel's engineering unit when it is enabled and differs from a plain
        /// wrapper of the display unit's base. Otherwise it looks up the preference entry named
        /// after the sensor unit type and uses Subitems[PrefIndex] when PrefIndex is above 0 and in
        /// range. If no usable preference is found, it returns the display unit.
        /// </summary>
        public static Unit GetPreferenceUnit(Channel channel, bool useDispUnit, bool engineeringUnitEnabled)
        {
            // If the channel is an EU_Status equal to Enabled and it has an EU Type, show the EU
            if (channel.HasEngineeringUnits && engineeringUnitEnabled)
            {
                if (channel.EngineeringUnit != null && !channel.EngineeringUnit.Equals(new EngineeringUnit(channel.DisplayUnit.Base)))
                {
                    return channel.EngineeringUnit;
                }
            }

            Unit prefUnit = null;

            VelleNix.Units.Unit prefBaseUnit = channel.SensorUnit;
            UnitItem unitType = Preferences.Units.FirstOrDefault(x => x.Name == prefBaseUnit.Type.GetDescription());
            if (unitType != null)
            {
                if (unitType.PrefIndex > 0 && unitType.Subitems.Count > unitType.PrefIndex)
                {
                    object item = unitType.Subitems[unitType.PrefIndex];
                    if (item != null)
                    {
                        // Date and time units are never chosen, and on thermocouple channels the
                        // preferred unit must fit whether the display unit is a temperature and
                        // which unit the reading comes from.
                        Unit unitConversion = item as Unit;

                        // Make sure its not a date or time unit (to have time as track property?)
                        if (unitConversion.Type != UnitType.DateUnit && unitConversion.Type != UnitType.TimeUnit)
                        {
                            // filter out thermocouple unit/conversions
                            if (!channel.HasThermocouple || ((channel.DisplayUnit.Type == unitConversion.Type && unitConversion.Type == UnitType.Temperature)
                                    || (!useDispUnit && channel.DisplayUnit.Type != UnitType.Temperature)
                                    || (useDispUnit && channel.DisplayUnit.Type != UnitType.Temperature && unitConversion.Type != UnitType.Temperature)))
                            {
                                prefUnit = unitConversion;
                            }
                        }
                    }
                }
            }

            // if prefUnit == null then display unit is volt or amp
            if (prefUnit == null)
            {
                prefUnit = channel.DisplayUnit;
            }

            return prefUnit;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returns the reading in slot 0 and the channel in slot 1, matching the order of the
            // first two bound values in Convert.
            object[] retVal = new object[2];

            // The edited value must be a boxed double; anything else makes this cast throw.
            double reading = (double)value;

            List<object> args = new List<object>();
            if (this.channel.HasThermocouple)
            {
                // A thermocouple target edited on sensor data is first snapped to the resolution
                // step and then turned back into a voltage for the channel's thermocouple type.
                if (this.toUnit.Type == VelleNix.Units.UnitType.Thermocouple && !this.useDisplayUnit)
                {
                    double lsb = this.channel.Resolution * this.channel.DisplayUnit.GetRelativeGain(this.toUnit);

                    reading = Math.Round((double)reading / lsb, 0) * lsb;

                    reading = (this.toUnit as VelleNix.Units.Temperature).ConvertReadingToVoltage(reading, (this.channel as IThermocoupleChannel).ThermocoupleType, 0, TemperatureC.Instance, this.channel.SensorUnit as VoltageTC);
                }
                else
                {
                    reading = this.toUnit.Convert(reading, this.fromUnit);
                }

                // Values edited in display units are rounded by the channel only after the
                // thermocouple conversion back.
                if (this.useDisplayUnit)
                {
                    reading = this.channel.Round(reading);
                }
            }
            else
            {
                // Non-thermocouple values are converted in the reverse direction, using the same
                // extra arguments Convert adds for temperature and rate units.
                args.AddRange(toUnit.GetChannelUnitConversionArguments(fromUnit, this.channel));

                if (this.fromUnit is ITemp)
                {
                    args.Add(0);
                    args.Add(TemperatureC.Instance);
                }

                if (this.toUnit is VelleNix.Units.RateUnit || (this.toUnit is VelleNix.Units.EngineeringUnit && (this.toUnit as VelleNix.Units.EngineeringUnit).ReferenceUnit is VelleNix.Units.RateUnit))
                {
                    args.Add(readingIntervalSeconds);
                }

                reading = toUnit.Convert(reading, fromUnit, args.ToArray());

                reading = this.channel.Round((double)reading);
            }

            retVal[1] = this.channel;
            retVal[0] = reading;

            return retVal;
        }
        #endregion IMultiValueConvert Implementation
    }
}
