/*
 * This one-way WPF converter turns a bound DateTime into display text. The MTEPOCH and MinValueUTC
 * sentinels show the "Not set" resource. Other dates use the application's date format followed by
 * the system time zone abbreviation. One shared instance is exposed through Instance, and
 * ConvertBack is not supported.
 */
using System;
using System.Diagnostics;

namespace LORRIRIA
{
    public sealed class MTDateToValueConverter : System.Windows.Data.IValueConverter
    {
        private static readonly MTDateToValueConverter instance = new MTDateToValueConverter();
        public static MTDateToValueConverter Instance { get { return instance; } }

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
            if (date1.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || date1.ToUniversalTime() == MTCommon.Extensions.DateTimeExtensions.MinValueUTC)
                return LORRIRIA.Properties.Resources.Notset;
            // The date is formatted as given, without conversion, and only the system zone's
            // abbreviation is appended, whatever the value's Kind.
            return date1.ToString(Helpers.GetDateTimeFormat()) + " " + VelleNix.MTTimeZone.GetSystemTimezoneAbbreviation();
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
