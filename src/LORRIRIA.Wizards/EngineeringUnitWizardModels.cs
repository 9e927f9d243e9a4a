using System.Collections.Generic;
using System.Linq;
using VelleNix;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// The state of a wizard that makes one engineering unit per line: the lines and the one being edited.
    /// </summary>
    internal sealed class RangeDatasetWizard : WizardInfoModel
    {
        private readonly List<EngineeringUnitModel> lines = new List<EngineeringUnitModel>();

        public List<EngineeringUnitModel> Lines
        {
            get { return lines; }
        }
    }

    /// <summary>
    /// The state of the engineering unit wizard that takes units from devices: the units on their channels and those picked.
    /// </summary>
    internal sealed class EngineeringUnitModelAdvanced : WizardInfoModel
    {
        internal readonly List<EngineeringUnitModel> selectedUnits = new List<EngineeringUnitModel>();

        public EngineeringUnitModelAdvanced(IEnumerable<Device> devices)
        {
            Units = devices.SelectMany(d => d.Channels)
                .Where(c => c.EngineeringUnit != null && !string.IsNullOrEmpty(c.EngineeringUnit.Label))
                .Select(c => new EngineeringUnitModel { ReferenceChannel = c, Unit = MTCommon.Extensions.ObjectExtensions.DeepCopy(c.EngineeringUnit) }) // the logger keeps its own
                .ToList();
        }

        /// <summary>
        /// The units found on the devices' channels.
        /// </summary>
        public List<EngineeringUnitModel> Units { get; private set; }
    }
}
