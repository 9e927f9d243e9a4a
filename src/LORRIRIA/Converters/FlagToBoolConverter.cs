using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts a number of flags to whether the flag given as the parameter is set, and back
    /// to the last converted flags with that flag set or cleared.
    /// </summary>
    public sealed class FlagToBoolConverter : IValueConverter
    {
        private int flags;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            flags = System.Convert.ToInt32(value);
            return (flags & System.Convert.ToInt32(parameter)) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int flag = System.Convert.ToInt32(parameter);
            return (bool)value ? flags | flag : flags & ~flag;
        }
    }
}
