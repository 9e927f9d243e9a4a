/*
 * Completes four partial converters with their conversion back from the target. The three trigger
 * converters refuse it, and the temperature converter turns Fahrenheit back into Celsius through
 * the unit library.
 */
using System;
using System.Globalization;
using VelleNix.Units;

namespace LORRIRIA
{
    internal sealed partial class TriggerConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throwing makes any write back through this converter fail with NotSupportedException
            // instead of passing a value on.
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

    internal sealed partial class CtoFConverter
    {
        /// <summary>
        /// Convert the value from Fahrenheit to Celsius
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double, because the cast throws for anything else, such as
            // a string or an int. For example, 212 becomes 100.
            return TemperatureF.Instance.Convert((double)value, TemperatureC.Instance);
        }
    }
}
