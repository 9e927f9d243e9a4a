using System;
using System.Globalization;
using VelleNix.Units;

namespace LORRIRIA
{
    public sealed partial class CultureAwareDayOfWeekFormatPatternConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public sealed partial class CultureNameConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public sealed partial class ReportEditableToBoolConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    internal sealed partial class CtoFConverter
    {
        /// <summary>
        /// Converts the value from Fahrenheit back to Celsius.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TemperatureF.Instance.Convert((double)value, TemperatureC.Instance);
        }
    }

    internal sealed partial class TriggerConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    internal sealed partial class TriggerTypeToVisConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    internal sealed partial class TriggerTypeToOppositeVisConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
