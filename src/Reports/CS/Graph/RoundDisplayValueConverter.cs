using LORRIRIA.Reports.Graph;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter for rounding values to a given precision and formatting them for display
    /// </summary>
    public sealed class RoundDisplayValueConverter : IMultiValueConverter
    {
        #region Private Fields

        private static readonly RoundDisplayValueConverter instance = new RoundDisplayValueConverter();

        #endregion // Private Fields

        #region Constructors

        private RoundDisplayValueConverter() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance that can be bound to in XAML
        /// </summary>
        public static RoundDisplayValueConverter Instance
        {
            get { return instance; }
        }

        #endregion // Properties

        #region IValueConverter Members

        /// <summary>
        /// Converts a bound value to a rounded version, level of rounding is gathered from the binding
        /// Three inputs are expected, the first is the value that is rounded,
        /// the second is the precision to which it is rounded to,
        /// and the third is the string format to use to display the value.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double val;
            double roundToVal;
            // At least three values are required: value, precision, format string. Parsing and
            // formatting use the current thread culture, not the culture argument.
            if (!double.TryParse(values[0].ToString(), out val))
            {
                return values[0]; // Binding requests the value used in the string at index 0
            }
            if (!double.TryParse(values[1].ToString(), out roundToVal))
            {
                return values[0];// Binding requests the round value at index 1
            }
            // Rounds to the nearest multiple of the precision. For example, 3.14159 with 0.01 and
            // "{0:F2}" gives "3.14". Exact midpoints round to even, and a precision of 0 produces
            // NaN.
            double roundedVal = Math.Round(val / roundToVal) * roundToVal;
            // return a formated string
            return string.Format(values[2].ToString(), roundedVal);
        }

        /// <summary>
        /// One-way only; bindings must not write back through this converter.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion // IValueConverter Members
    }

}
