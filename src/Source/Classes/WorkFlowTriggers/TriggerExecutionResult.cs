namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    /// <summary>
    /// Represents a passed (or not passed) trigger condition, filtered by its associated target. Only the Devices that passed both trigger and target criteria are added to this object.
    /// </summary>
    public class TriggerExecutionResult
    {
        /// <summary>
        /// Gets the trigger associated with these results.
        /// </summary>
        public WorkFlowTrigger Trigger { get; private set; }

        /// <summary>
        /// Gets the resulting devices. These results are subject to the criteria of both trigger and target. That is, if the target did not include a device (or no device) but the trigger criteria was met, those devices are not added to this collection.
        /// </summary>
        public System.Collections.Generic.IList<VelleNix.Device> Devices { get; private set; }

        /// <summary>
        /// Represents whether the trigger should continue to act.
        /// </summary>
        public bool TriggerPassed { get; private set; }

        /// <summary>
        /// Creates the result of a trigger for the devices that passed it; the trigger passed when any did.
        /// </summary>
        public TriggerExecutionResult(WorkFlowTrigger trigger, System.Collections.Generic.IList<VelleNix.Device> devices)
        {
            Trigger = trigger;
            // The list is stored as given, not copied, so later changes by the caller also show
            // here.
            Devices = devices;
            // The trigger passes only when at least one device passed both trigger and target. An
            // empty list gives false, and a null list throws NullReferenceException.
            TriggerPassed = devices.Count > 0;
        }
    }
} // end namespace
