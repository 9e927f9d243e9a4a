using LORRIRIA.Reports.Graph;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter for rounding values to a given precision
    /// </summary>
    internal sealed class RoundValueConverter : IValueConverter
    {
        #region Private Fields

        private static readonly RoundValueConverter instance = new RoundValueConverter();

        #endregion // Private Fields

        #region Constructors

        /// <summary>
        /// Private, so the shared Instance is the only object of this type.
        /// </summary>
        private RoundValueConverter() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance that can be bound to in XAML
        /// </summary>
        public static RoundValueConverter Instance
        {
            get { return instance; }
        }

        #endregion // Properties

        #region IValueConverter Members

        /// <summary>
        /// Converts a bound value to a rounded version, level of rounding is gathered from the binding
        /// The precision to round to is taken from the converter parameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double val = 0;
            // Value and parameter must not be null, since both are read through ToString. Parsing
            // uses the current thread culture, not the culture argument. If either fails to parse,
            // the value is returned unchanged.
            if (!double.TryParse(value.ToString(), out val) )
            {
                return value;
            }
            double roundToVal = 0;
            if (!double.TryParse(parameter.ToString(), out roundToVal))
            {
                return value;
            }
            // Rounds to the nearest multiple of the parameter. For example, 12.34 with 0.5 gives
            // 12.5. Exact midpoints round to even, so 0.25 with 0.5 gives 0. A parameter of 0
            // yields NaN.
            double roundedVal = Math.Round(val / roundToVal) * roundToVal;
            return roundedVal;
        }

        /// <summary>
        /// One-way only; bindings must not write back through this converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion // IValueConverter Members
    }

}
