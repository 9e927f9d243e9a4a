using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    /// <summary>
    /// A workflow action carried out on each device its triggers passed.
    /// </summary>
    public abstract class DeviceWorkFlowAction : WorkFlowAction
    {
        /// <summary>
        /// Carries out the action on one device.
        /// </summary>
        protected abstract void Execute(Device d, WorkFlow workflow);
    }
}
