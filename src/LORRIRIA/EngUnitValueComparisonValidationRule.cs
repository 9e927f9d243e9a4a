/*
 * Validates a binding group holding an EngineeringUnit by requiring its reference scale Low to be
 * strictly below High.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Linq;

using VelleNix.Units;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    public class EngUnitValueComparisonValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var bindingGroup = value as BindingGroup;
            // An empty group has nothing to compare, so it passes.
            if (bindingGroup.Items.Count == default(int))
            {
                return new ValidationResult(true, default(string));
            }
            var item = bindingGroup.Items.OfType<EngineeringUnit>().FirstOrDefault();
            // Equal bounds fail too: Low 5 with High 5 returns the HighMustBeGreaterThanLow
            // message.
            if (item.ReferenceUnitScale.Low >= item.ReferenceUnitScale.High)
            {
                return new ValidationResult(false, ExceptionsRes.HighMustBeGreaterThanLow);
            }

            return new ValidationResult(true, default(string));
        }
    }
}
