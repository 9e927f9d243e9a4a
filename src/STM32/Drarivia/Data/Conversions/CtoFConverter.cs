using VelleNix.Units;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// For converting the temperatures from Celsius to Fahrenheit
    /// </summary>
    internal sealed partial class CtoFConverter : System.Windows.Data.IValueConverter
    {
        #region Singleton

        /// <summary>
        /// Singleton instance
        /// </summary>
        private static readonly CtoFConverter ami = new CtoFConverter();

        /// <summary>
        /// Public property to use for access
        /// </summary>
        public static CtoFConverter Instance
        {
            get
            {
                // Every binding that references Instance gets this same object.
                return ami;
            }
        }

        #endregion

        /// <summary>
        /// Convert the value from Celsius to Fahrenheit
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast requires value to be a boxed double. A boxed int or float throws
            // InvalidCastException, and null throws NullReferenceException. The parameter and
            // culture arguments are ignored.
            return TemperatureC.Instance.Convert((double)value, TemperatureF.Instance);
        }
    }
}
