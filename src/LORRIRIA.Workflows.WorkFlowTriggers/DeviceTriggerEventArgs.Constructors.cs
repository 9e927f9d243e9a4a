/*
 * Event data that carries the device it was built with.
 */
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public partial class DeviceTriggerEventArgs
    {
        public DeviceTriggerEventArgs(Device device)
        {
            Device = device;
        }
    }
}
