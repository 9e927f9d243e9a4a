/*
 * Multi-value converter that builds a range label for a channel taken from the first bound value.
 * The label is the channel's range minimum and maximum plus a unit label, formatted through a
 * resource string.
 */
using VelleNix;
using VelleNix.Channels;
using VelleNix.Configuration;
using LORRIRIA.Properties;
using System;
using System.Windows.Data;

namespace LORRIRIA
{
    internal sealed class ThermocoupleDataConverter : IMultiValueConverter
    {
        private static readonly ThermocoupleDataConverter instance = new ThermocoupleDataConverter();

        public static ThermocoupleDataConverter Instance => instance;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Channel channel = values[0] as Channel;
            // If the first value is not a Channel, the converter returns null and the target gets
            // no label.
            if (channel == null)
                return null;

            // Channels without a thermocouple count as NotApplicable, so only the alarm-settings
            // check below can pick the display unit for them.
            ThermocoupleTypes thermocoupleType = channel.HasThermocouple ? ((IThermocoupleChannel)channel).ThermocoupleType : ThermocoupleTypes.NotApplicable;
            string alarmUnit = string.Empty;
            // Because && binds tighter than ||, the display unit is used for a temperature
            // thermocouple type or for BoardWAlarmSettingsParameter alarm settings. Every other
            // case uses the sensor unit.
            if (thermocoupleType != ThermocoupleTypes.NotApplicable && thermocoupleType.IsTemperature() || channel.AlarmSettingsConfigParameter is BoardWAlarmSettingsParameter)
                alarmUnit = channel.DisplayUnit.Label;
            else
                alarmUnit = channel.SensorUnit.Label;

            MTCommon.Range range = channel.GetRange();
            return string.Format(Resources.UnitRangeFormat, range.Minimum, range.Maximum, alarmUnit);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
