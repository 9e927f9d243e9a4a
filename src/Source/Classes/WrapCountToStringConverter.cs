using System;
using System.Globalization;
using System.Windows.Data;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// A "management" (or very dumb) converter for wrapped values.
    /// </summary>
    internal sealed class WrapCountToStringConverter : IValueConverter
    {
        private static readonly WrapCountToStringConverter instance = new();

        /// <summary>
        /// Get the default instance of the <see cref="WrapCountToStringConverter"/>.
        /// </summary>
        public static WrapCountToStringConverter Instance => instance;

        public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            // Convert.ToInt32 turns null into 0, so null shows nothing. Text that is not a number
            // throws FormatException.
            var wrapCount = System.Convert.ToInt32(value);

            // For example, 0 gives "", 1 gives " (" + WrapSingle + ")", and 3 gives
            // WrapsMultiFormat filled with 3. The leading space lets the result follow other text
            // directly.
            return wrapCount == 0 ? string.Empty : $" ({(wrapCount == 1 ? Resources.WrapSingle : string.Format(Resources.WrapsMultiFormat, wrapCount))})";
        }

        public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture) => throw new NotImplementedException();
    }
} // end namespace
