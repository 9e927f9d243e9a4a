/*
 * Runs the two-argument Execute for each distinct device in turn. The first failure is wrapped in
 * a DeviceWorkflowException naming that device and ends the loop, so later devices are not
 * processed.
 */
using System;

using VelleNix;

using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public abstract class SingleDeviceWorkFlowAction : DeviceWorkFlowAction
    {
        public override void Execute(WorkFlowExecutionResult result)
        {
            Device device = null;
            foreach (var d in result.DistinctDevices)
            {
                device = d;

                try
                {
                    this.Execute(device, result.WorkFlow);
                }
                catch (Exception e)
                {
                    throw new DeviceWorkflowException(e, device);
                }
            }
        }
    }
}
