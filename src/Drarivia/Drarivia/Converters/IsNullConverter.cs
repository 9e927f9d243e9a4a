using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Determines if a parameter is null
    /// Returns true or false
    /// </summary>
    public sealed class IsNullConverter : IValueConverter
    {
        #region Variables

        /// <summary>
        /// One shared instance for use from XAML through Instance. The converter keeps no state, so
        /// a single object serves every binding.
        /// </summary>
        private static readonly IsNullConverter instance = new IsNullConverter();

        #endregion

        #region Properties

        /// <summary>
        /// Instance of the IsNullConverter class
        /// </summary>
        public static IsNullConverter Instance
        {
            get { return instance; }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Method that converts the value to a boolean representation
        /// </summary>
        /// <param name="value">The value to be converted</param>
        /// <param name="targetType">The desired result</param>
        /// <param name="parameter">The optional parameter to tweak the conversion</param>
        /// <param name="culture">The culture to be used when localizing the object</param>
        /// <returns>True if the input parameter is null, false if otherwise</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any null gives true, including a nullable with no value, which boxes to null. An
            // empty string or zero gives false.
            return value == null;
        }

        /// <summary>
        /// Method that converts the value back to a single value
        /// </summary>
        /// <param name="value">The value to be converted</param>
        /// <param name="targetType">The desired result</param>
        /// <param name="parameter">The optional parameter to tweak the conversion</param>
        /// <param name="culture">The culture to be used when localizing the object</param>
        /// <returns>Never returns, will always throw a NotSupportedException</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only. A two-way binding using this converter throws when it writes back.
            throw new NotSupportedException();
        }

        #endregion
    }
}
