/*
 * Helper for failure actions that turns a workflow exception into one callback per failure, each
 * with a readable body.
 */
using System;


using System.Linq;

using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public abstract class WorkflowFailureAction : WorkFlowAction
    {
        protected void ProcessException(Exception actionException, Action<Exception, string> exceptionProcessor)
        {
            // A null exception returns before the processor check, so a null processor is rejected
            // only when there is something to report.
            if(actionException == null)
            {
                return;
            }

            if(exceptionProcessor == null)
            {
                throw new ArgumentNullException("exceptionProcessor");
            }

            AggregateException asAggregate = actionException as AggregateException;

            Exception[] exceptions;
            if(asAggregate != null)
            {
                // Flatten unwraps nested AggregateExceptions, so each leaf exception gets its own
                // callback.
                exceptions = asAggregate.Flatten().InnerExceptions.ToArray();
            }
            else
            {
                exceptions = new Exception[] { actionException };
            }

            foreach (var e in exceptions)
            {
                DeviceWorkflowException workflowException = e as DeviceWorkflowException;
                // A DeviceWorkflowException yields one line per device, with its display string
                // and the inner message. Any other exception yields just its inner message, and
                // the lines are joined by newlines.
                var deviceStrings = (workflowException != null) ? workflowException.Devices.Select(d => 
                    string.Format(Properties.WorkflowsRes.ActionFailedDetailsFormat, d.ToDisplayString(), workflowException.GetInnerMessage())) :
                    new string[] { e.GetInnerMessage() };

                string body = string.Join(Environment.NewLine, deviceStrings);

                exceptionProcessor(e, body);
            }
        }
    }
}
