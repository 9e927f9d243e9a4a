using System;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts empty strings to Visibility.Collapsed and not empty strings to Visibility.Visible
    /// </summary>
    public sealed class StringToVisibilityConverter : IValueConverter
    {
        private static readonly StringToVisibilityConverter instance = new StringToVisibilityConverter();

        /// <summary>
        /// Static instance of the StringToVisibilityConverter
        /// </summary>
        public static StringToVisibilityConverter Instance => instance;

        /// <summary>
        /// Converts a string to Visibility
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any object is tested through ToString, so 0 or false is Visible; only null, "" and
            // whitespace such as "  " collapse. Collapsed also frees the element's layout space,
            // unlike Hidden.
            return value == null || string.IsNullOrWhiteSpace(value.ToString()) ? Visibility.Collapsed : Visibility.Visible;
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
            // The converter is one-way; a TwoWay binding throws here when the target pushes a
            // value back.
            throw new NotImplementedException();
        }
    }
}
