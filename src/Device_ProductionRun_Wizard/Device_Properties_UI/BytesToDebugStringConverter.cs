using System;
using System.Windows.Data;
using System.Globalization;
using MTCommon.Extensions;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converts a byte[] to the debug string
    /// </summary>
    public class BytesToDebugStringConverter : IValueConverter
    {
        /// <summary>
        /// The singleton instance
        /// </summary>
        private static readonly BytesToDebugStringConverter _instance = new BytesToDebugStringConverter();

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static BytesToDebugStringConverter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Converts a byte[] to the debug string
        /// </summary>
        /// <param name="value">A byte array</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>A debug string</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a byte[] reaches ToDebugString16W as null rather than throwing
            // an invalid cast here.
            return (value as byte[]).ToDebugString16W();
        }

        /// <summary>
        /// Converting the debug string back is not supported
        /// </summary>
        /// <param name="value">not used</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>Never returns</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The debug string is display-only and is never parsed back.
            throw new NotSupportedException();
        }
    }
}
