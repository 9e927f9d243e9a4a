using System.Windows.Controls;
using System.Globalization;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// This class verifies to make sure the entered information is a number.
    /// </summary>
    public class NumberFormatValidationRule : ValidationRule
    {
        /// <summary>
        /// Gets or Sets if the validation should allow decimal values.
        /// </summary>
        public bool AllowDecimals { get; set; }
        
        /// <summary>
        /// Validate the entry to make sure it is valid.
        /// </summary>
        /// <param name="value">The value to be validated.</param>
        /// <param name="cultureInfo">The culture information for the validation information.</param>
        /// <returns>The validation result.</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            double parsedValue;
            bool parsed = true;
            // NumberStyles.Number allows a decimal point and thousands separators. Integer allows
            // only a sign and surrounding whitespace. Both use the culture's separators, and
            // parsing as double lets integers beyond the int range pass.
            if (this.AllowDecimals)
                parsed = double.TryParse(value.ToString(), NumberStyles.Number, cultureInfo.NumberFormat, out parsedValue);
            else
                parsed = double.TryParse(value.ToString(), NumberStyles.Integer, cultureInfo.NumberFormat, out parsedValue);

            if (!parsed)
            {
                // Only the format is checked. The parsed value is discarded and no range is
                // enforced.
                return new ValidationResult(false, ExceptionsRes.ValueIsNotAValidNumber);
            }

            return ValidationResult.ValidResult;
        }
    }
}
