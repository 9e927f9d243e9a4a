/*
 * Converts an alarm value to true whenever it is anything other than AlarmTypes.None, so bindings
 * can treat "has an alarm" as a bool; a single shared Instance is exposed for reuse.
 */
using LORRIRIA.Reports.Alarms;
using System;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class HasAlarmToBoolConverter : IValueConverter
    {
        private static readonly HasAlarmToBoolConverter instance = new HasAlarmToBoolConverter();

        public static HasAlarmToBoolConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes the value straight to AlarmTypes, so a null or non-AlarmTypes value throws
            // instead of returning false.
            return ((AlarmTypes)value) != AlarmTypes.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new NotImplementedException();
        }
    }
}
