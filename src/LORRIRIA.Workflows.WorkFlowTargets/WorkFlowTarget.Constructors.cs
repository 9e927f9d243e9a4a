/*
 * Declares the base target's constructors and a name constant; Devices builds a new list from
 * GetTargets each time it is read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    public abstract partial class WorkFlowTarget
    {
        protected const string NamePropertyString = "Name";

        protected WorkFlowTarget()
        {
        }

        /// <summary>
        /// Reads nothing from the serialization info.
        /// </summary>
        protected WorkFlowTarget(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Gets the connected devices this target includes.
        /// </summary>
        public IList<Device> Devices => GetTargets().ToList();
    }
}
