/*
 * WPF value converter that turns a thermocouple type into one end of its range. The binding
 * parameter chooses the maximum or the minimum, and the type chooses between the temperature and
 * millivolt ranges.
 */
using VelleNix;
using VelleNix.Configuration;
using MTCommon;
using LORRIRIA.Properties;
using System;
using System.Windows.Data;

namespace LORRIRIA
{
    internal sealed class TCMinMaxConverter : IValueConverter
    {
        private static readonly TCMinMaxConverter instance = new TCMinMaxConverter();

        public static TCMinMaxConverter Instance => instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter must parse as a boolean, such as "True" or "false". Any other text
            // raises an ArgumentException instead of falling back to a default.
            if (!bool.TryParse(parameter.ToString(), out bool isMax))
                throw new ArgumentException(ExceptionsRes.ParameterMustBeABoolean, "parameter");
            
            var tcType = (ThermocoupleTypes)value;            
            var tcInfo = ThermocoupleInfo.GetThermocoupleInfo(tcType);
            // Types for which IsTemperature is true use the temperature range; all others use the
            // millivolt range.
            Range range = tcType.IsTemperature() ? tcInfo.TemperatureRange : tcInfo.MillivoltRange;

            return isMax ? range.Maximum : range.Minimum;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
