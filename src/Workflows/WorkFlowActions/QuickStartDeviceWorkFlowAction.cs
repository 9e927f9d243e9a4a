/*
 * Starts each device as a quick start when a workflow runs. The per-device Execute waits for the
 * device to be idle, starts it, records a QuickStart usage statistic and writes an audit-trail
 * entry.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

using VelleNix;

using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    [Serializable]
    public class QuickStartDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
    {
        public QuickStartDeviceWorkFlowAction()
        {
        }

        private QuickStartDeviceWorkFlowAction(SerializationInfo info, StreamingContext context)
            : this()
        {
        }

        public override string Name
        {
            get { return WorkflowsRes.QuickStartActionName; }
        }

        protected override void Execute (Device d, WorkFlow workflow)
        {
            d.WaitUntilNotBusy();
            d.Start();
            StatisticsManager.UsageStats.AppendStartStatistics(d, UsageStatistics.UsageStatistics.StartType.QuickStart);
            // The inner Format merges the workflow name and the started-device text into one
            // template; the outer Format then fills that template's remaining placeholders with
            // the serial number and ID.
            Secure.WriteToAuditTrail (string.Format(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, AuditTrailRes.StartedDeviceFormat), d.SerialNumber, d.ID));
        }

        public override WorkFlowAction Clone()
        {
            return new QuickStartDeviceWorkFlowAction();
        }
    }
}
