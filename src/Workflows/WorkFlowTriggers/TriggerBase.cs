/*
 * Carries one workflow run's context to the actions: the workflow, its trigger results, and the
 * local time at which the result was created.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MTCommon;

using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows
{
    public class WorkFlowExecutionResult
    {
        public WorkFlow WorkFlow
        {
            get;
            private set;
        }

        public IList<TriggerExecutionResult> Triggers
        {
            get;
            private set;
        }

        public DateTime TriggerTime
        {
            get;
            private set;
        }

        public IEnumerable<VelleNix.Device> DistinctDevices
        {
            get
            {
                // Deferred: each enumeration flattens all triggers' devices and drops duplicates
                // by default equality, so a device hit by two triggers appears once.
                return Triggers.SelectMany(t => t.Devices).Distinct();
            }
        }

        public WorkFlowExecutionResult(WorkFlow workFlow, IList<TriggerExecutionResult> triggers)
        {
            WorkFlow = workFlow;
            Triggers = triggers;
            TriggerTime = DateTime.Now;
        }
    }
}
