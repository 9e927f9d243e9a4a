/*
 * Binding-group validation rule for the wizard's engineering-unit model: an empty group passes,
 * otherwise the first model item fails when its reference scale low is not below its high.
 */
using System.Linq;
using System.Windows.Controls;
using VelleNix;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
   public class EngUnitModelValueComparisonValidationRule : ValidationRule
   {
      public override ValidationResult Validate(object value, CultureInfo cultureInfo)
      {
         BindingGroup group = value as BindingGroup;
         if (group.Items.Count == 0)
            return new ValidationResult(true, null);

         Wizards.EngineeringUnitModel unit = group.Items.OfType<Wizards.EngineeringUnitModel>().FirstOrDefault();

         // Equal ends also fail, so low 5 with high 5 is rejected.
         if (unit.Unit.ReferenceUnitScale.Low >= unit.Unit.ReferenceUnitScale.High)
         {
            return new ValidationResult(false, Properties.ExceptionsRes.HighMustBeGreaterThanLow);
         }

         return new ValidationResult(true, null);
      }
   }
}
