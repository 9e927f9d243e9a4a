using System;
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
        public override string Name
        {
            get { return WorkflowsRes.StopActionName; }
        }

        protected override void Execute (Device d, WorkFlow workflow)
        {
            d.WaitUntilNotBusy();
            d.Stop();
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
