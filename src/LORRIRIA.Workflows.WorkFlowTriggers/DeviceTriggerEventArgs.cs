/*
 * Carries the device that caused a trigger to the event handlers.
 */
using VelleNix;
using System;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public partial class DeviceTriggerEventArgs : EventArgs
    {
        public Device Device { get; private set; }
    }
}
