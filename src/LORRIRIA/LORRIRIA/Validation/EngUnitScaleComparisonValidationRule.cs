/*
 * Binding-group validation rule for an engineering unit: an empty group passes, otherwise the
 * first unit item fails only when its engineering scale low equals its high.
 */
using VelleNix.Units;
using System.Linq;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
   public class EngUnitScaleComparisonValidationRule : ValidationRule
   {
      public override ValidationResult Validate(object value, CultureInfo cultureInfo)
      {
         BindingGroup group = value as BindingGroup;
         if (group.Items.Count == 0)
            return new ValidationResult(true, null);

         EngineeringUnit unit = group.Items.OfType<EngineeringUnit>().FirstOrDefault();

         // Order does not matter here, so low 20 with high 4 passes, while 4 with 4 fails.
         if (unit.EngineeringUnitScale.Low == unit.EngineeringUnitScale.High)
         {
            return new ValidationResult(false, Properties.Resources.ScaleHighLowCannotBeEqual);
         }

         return new ValidationResult(true, null);
      }
   }
}
