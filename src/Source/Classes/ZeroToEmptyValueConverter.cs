using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts an object to: String.Empty if the object is either 0 or 00:00:00, or the object.
    /// </summary>
    public sealed class ZeroToEmptyValueConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The converter holds no state, so one shared instance serves every binding.
        /// </summary>
        private static readonly ZeroToEmptyValueConverter instance = new();

        /// <summary>
        /// Get the default instance of the <see cref="ZeroToEmptyValueConverter"/>.
        /// </summary>
        public static ZeroToEmptyValueConverter Instance => instance;

        /// <summary>
        /// Converts a value to empty or the value based on whether the value is 0 or 00:00:00.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="targetType">The Type of the parameter to hold the converted value.</param>
        /// <param name="parameter">N/A (unused).</param>
        /// <param name="culture">N/A (unused).</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only boxed TimeSpan and double values are tested. A zero of another type, such as
            // int or decimal, is returned unchanged, and so is null.
            if ((value is TimeSpan && ((TimeSpan)value).TotalMilliseconds == 0) || (value is double && double.Parse(value.ToString()) == 0))
                return String.Empty;
            else
                return value;
        }

        /// <summary>
        /// (N/A)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter works one way only, so a two-way binding throws when it writes back.
            throw new NotImplementedException();
        }
    } // end class
} // end namespace
