using System;
using System.Windows.Data;
using System.Windows.Media;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// Converter to convert a string to an ImageSource
    /// </summary>
    public sealed class StringToImageSourceConverter : IValueConverter
    {
        private static readonly StringToImageSourceConverter instance = new StringToImageSourceConverter();

        /// <summary>
        /// Gets a static instance of this class
        /// </summary>
        public static StringToImageSourceConverter Instance => instance;

        /// <summary>
        /// Converts a string to a ImageSource
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, empty and whitespace-only values give null, so no image lookup is attempted.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                return null;

            var uriSource = new ImageSourceConverter();
            // The value is a name placed into Images.AssemblyStringFormat, not a complete URI.
            // ImageSourceConverter is the converter XAML uses for image paths; a result that is
            // not an ImageSource becomes null.
            return uriSource.ConvertFromString(string.Format(Images.AssemblyStringFormat, value.ToString())) as ImageSource;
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
