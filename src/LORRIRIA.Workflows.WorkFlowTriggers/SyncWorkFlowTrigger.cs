using VelleNix;
using System.Linq;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public abstract partial class SyncWorkFlowTrigger : WorkFlowTrigger
    {
        /// <summary>
        /// Tests a device against the test criteria.
        /// Returns true if the device should be routed.
        /// </summary>
        protected abstract bool Test(Device d);

        /// <summary>
        /// Runs the test for the trigger, and returns the result.  
        ///     Result set contains devices that passed the test.
        /// </summary>
        public TriggerExecutionResult Test()
        {
            // Requires a non-null Target. ToArray snapshots the devices, so the result does not
            // change as devices connect or disconnect.
            var result = Target.GetTargets().Where(val => Test(val)).ToArray();
            return new TriggerExecutionResult(this, result);
        }
    }
}
