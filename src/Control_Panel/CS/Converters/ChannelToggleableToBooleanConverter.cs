/*
 * Turns a device and one of its channels, passed in by a multi-binding, into a boolean. One shared
 * instance serves every binding, and missing or mistyped values give false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;

namespace LORRIRIA
{
    public sealed class ChannelToggleableToBooleanConverter : IMultiValueConverter
    {
        #region Singleton

        private static readonly ChannelToggleableToBooleanConverter instance = new ChannelToggleableToBooleanConverter();

        public static ChannelToggleableToBooleanConverter Instance
        {
            get { return instance; }
        }

        #endregion
        #region IMultiValueConverter Implementation

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2) return false;

            var device = values[0] as Device;
            var channel = values[1] as Channel;

            if (device == null || channel == null) return false; 

            // The result is true only for a channel that can be disabled and is not a temperature
            // channel on a device with a thermocouple. For example, a disableable temperature
            // channel gives false once any channel on the device has a thermocouple, and true
            // otherwise.
            return channel.CanBeDisabled && (channel.SensorUnit.Type != UnitType.Temperature || !(device.Channels.Any(a => a.HasThermocouple)));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
