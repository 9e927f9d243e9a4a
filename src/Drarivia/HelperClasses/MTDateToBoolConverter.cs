/*
 * This one-way WPF converter returns true when a bound DateTime counts as "not set", meaning its
 * UTC form equals MTEPOCH or MinValueUTC. One shared instance is exposed through Instance, and
 * ConvertBack is not supported.
 */
using System;
using System.Diagnostics;

namespace LORRIRIA
{
    public sealed class MTDateToBoolConverter : System.Windows.Data.IValueConverter
    {
        private static readonly MTDateToBoolConverter instance = new MTDateToBoolConverter();
        public static MTDateToBoolConverter Instance { get { return instance; } }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the bound value is null or not a DateTime.
            DateTime date1 = (DateTime)value;
            // Unspecified-kind dates are treated as local by ToUniversalTime, so the debugger
            // breaks here when one is attached.
            if (date1.Kind == DateTimeKind.Unspecified)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
            return date1.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || date1.ToUniversalTime() == MTCommon.Extensions.DateTimeExtensions.MinValueUTC;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
