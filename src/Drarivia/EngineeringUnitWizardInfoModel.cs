/*
 * Carries a list of engineering units through a wizard. The list reference is stored and returned
 * as it is, without a copy, and is null until set.
 */
using LORRIRIA.Wizards;
using System.Collections.Generic;

namespace Drarivia
{
    internal sealed class EngineeringUnitWizardInfoModel : WizardInfoModel
    {
        private List<EngineeringUnitModel> engineeringUnits;

        internal List<EngineeringUnitModel> GetEngineeringUnits()
        {
            return this.engineeringUnits;
        }

        internal void SetEngineeringUnits(List<EngineeringUnitModel> units)
        {
            this.engineeringUnits = units;
        }
    }
}
