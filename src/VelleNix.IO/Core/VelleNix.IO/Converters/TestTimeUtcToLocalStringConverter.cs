using LORRIRIA.Properties;
using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts a DateTime in UTC to a string in the local time zone
    /// </summary>
    public sealed class TestTimeUtcToLocalStringConverter : IValueConverter
    {
        private static readonly TestTimeUtcToLocalStringConverter instance = new TestTimeUtcToLocalStringConverter();

        /// <summary>
        /// Gets the static instance of the converter
        /// </summary>
        public static TestTimeUtcToLocalStringConverter Instance => instance;

        /// <summary>
        /// Converts a DateTime to a string
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is DateTime))
                return null;

            var dateTime = (DateTime)value;
            // default(DateTime), 0001-01-01 00:00, marks an unset time and is shown as the Never
            // text rather than converted.
            if (dateTime == default(DateTime))
                return Resources.Never;

            // ToLocalTime converts Utc and Unspecified values and leaves Local ones unchanged, so
            // callers pass UTC times.
            return dateTime.ToLocalTime().ToString(Helpers.GetDateTimeFormat());
        }

        /// <summary>
        /// ConvertBack is not supported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
