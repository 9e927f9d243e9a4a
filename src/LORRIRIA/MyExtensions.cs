using System;
using System.Windows.Controls;
using LORRIRIA.Properties;
using System.Globalization;

namespace LORRIRIA
{
    /// <summary>
    /// Converts two PropertyWindow properties into a single string
    /// </summary>
    internal sealed class PropertiesTitleStringFormatConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// The converter is stateless, so one shared instance can serve every binding.
        /// </summary>
        static readonly PropertiesTitleStringFormatConverter _instance = new PropertiesTitleStringFormatConverter();

        /// <summary>
        /// Gets a instance of the converter.
        /// </summary>
        /// <value>The instance.</value>
        public static PropertiesTitleStringFormatConverter Instance
        {
            get
            {
                return _instance;
            }
        }

        #region IMultiValueConverter Members

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="value">The array of values that the source bindings in the MultiBinding produces.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Two values are required and the second must be a boxed bool of exactly that type;
            // anything else, such as a binding that has not resolved yet, yields an empty title
            // instead of throwing. GetType is called on the second value, so it must not be null.
            if (value.Length < 2 || value[1].GetType() != typeof(bool))
            {
                return string.Empty;
            }

            // The first value must not be null, since its ToString result fills the format
            // placeholder.
            string itemName = value[0].ToString();
            // True selects the multiple-item title format, false the single-item one.
            if ((bool)value[1])
            {
                return string.Format(Resources.PropertiesTitleFormatMultiple, itemName);
            }
            else
            {
                return string.Format(Resources.PropertiesTitleFormatSingle, itemName);
            }
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Validate that the value is between a given range of numbers.
    /// If the value is not valid, the Validate method returns a ValidationResult indicating why, and the WPF validation framework automatically displays default error message.
    /// </summary>
    public class RangeValidationRule : System.Windows.Controls.ValidationRule
    {
        /// <summary>
        /// Gets or sets the minimum acceptable value.
        /// </summary>
        /// <value>The minimum.</value>
        public double Minimum { get; set; }
        /// <summary>
        /// Gets or sets the maximum acceptable value.
        /// </summary>
        /// <value>The maximum.</value>
        public double Maximum { get; set; }

        /// <summary>
        /// When overridden in a derived class, performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationResult"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Bounds are formatted with the rule's culture, so a Minimum of 0.5 shows as "0,5"
            // under de-DE.
            string message = string.Format(cultureInfo.NumberFormat, ExceptionsRes.ValueMustBeBetweenFormat, this.Minimum, this.Maximum);
            double actual;

            // NumberStyles.Number accepts group separators, a sign and surrounding whitespace but
            // no exponent, so under en-US "1,234.5" parses as 1234.5 while "1e3" fails.
            if (!double.TryParse(value.ToString(), NumberStyles.Number, cultureInfo.NumberFormat, out actual))
            {
                return new ValidationResult(false, ExceptionsRes.ValueIsNotANumber);
            }

            // Both bounds are inclusive: with Minimum 0 and Maximum 10, both 0 and 10 pass.
            if (actual < this.Minimum || actual > this.Maximum)
            {
                return new ValidationResult(false, message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
