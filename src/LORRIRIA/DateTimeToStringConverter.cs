using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Shows a date and time in the local time and the program's date-time format.
    /// </summary>
    public sealed class DateTimeToStringConverter : IValueConverter
    {
        private static readonly DateTimeToStringConverter instance = new DateTimeToStringConverter();

        /// <summary>
        /// Gets an instance of the <see cref="DateTimeToStringConverter"/>
        /// </summary>
        public static DateTimeToStringConverter Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Formats a <see cref="DateTime"/> with the parameter's format, or the program's date-time format (a time never set as blank); other values pass through.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is DateTime))
                return value;

            var time = (DateTime)value;
            if (time == default(DateTime))
                return string.Empty; // never set: a workflow not yet run, or with no time to run at
            if (time.Kind == DateTimeKind.Utc)
                time = time.ToLocalTime();

            return time.ToString(parameter as string ?? Helpers.GetDateTimeFormat(), culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
