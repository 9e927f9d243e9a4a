/*
 * Stops each device when a workflow runs. The per-device Execute waits for the device to be idle,
 * stops it and writes an audit-trail entry; unlike the start actions, it records no usage
 * statistic.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

using VelleNix;

using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    [Serializable]
    public class StopDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
    {
        public StopDeviceWorkFlowAction()
        {
        }

        private StopDeviceWorkFlowAction(SerializationInfo info, StreamingContext context)
            : this()
        {
        }

        public override string Name
        {
            get { return WorkflowsRes.StopActionName; }
        }

        protected override void Execute (Device d, WorkFlow workflow)
        {
            d.WaitUntilNotBusy();
            d.Stop();
            // The inner Format builds the template from the workflow name and the stopped-device
            // text; the outer Format then adds the serial number and ID.
            Secure.WriteToAuditTrail (string.Format (string.Format(AuditTrailRes.WorkflowPerformedActionFormat, 
                workflow.Name, 
                AuditTrailRes.StoppedDeviceFormat),
                d.SerialNumber, d.ID));
        }

        public override WorkFlowAction Clone()
        {
            return new StopDeviceWorkFlowAction();
        }
    }
}
