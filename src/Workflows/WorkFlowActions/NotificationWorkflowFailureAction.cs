/*
 * Reports a failed workflow action on screen. Execute builds one header from the workflow's name
 * and its last failed action's name, and ProcessException turns the workflow's last exception into
 * one MTError per exception. It then queues a UI-thread task that appends each error to the main
 * window's log; the task is not awaited, so Execute returns before anything is shown.
 */
using System.Collections.Generic;

using VelleNix;

using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Workflows.WorkFlowTriggers;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;

using MTControls.Helpers.XAMLtoHTML;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public class NotificationWorkflowFailureAction : WorkflowFailureAction
    {
        public override string Name
        {
            get { return Resources.ShowOnScreenNotification; }
        }

        public override void Execute(WorkFlowExecutionResult result)
        {
            WorkFlow wf = result.WorkFlow;
            WorkFlowAction action = wf.LastFailedAction;
            string errorHeader = string.Format(WorkflowsRes.ActionFailedErrorFormat, wf.Name, action.Name);

            List<MTError> notifications = new List<MTError>();

            // When LastException is null no callback runs, the list stays empty, and the UI task
            // appends nothing.
            ProcessException(wf.LastException, (e, inner) => {
                MTError notification = new MTError(errorHeader, e, string.Empty, inner);
                notifications.Add(notification);
            });

            UITaskFactoryHelper.UIFactory.StartNew(delegate() {
                    MainWindow main = System.Windows.Application.Current.MainWindow as MainWindow;

                    foreach (MTError notification in notifications)
                    {
                        main.AppendLogError(notification);
                    }
                }
            );
        }

        public override WorkFlowAction Clone()
        {
            return new NotificationWorkflowFailureAction();
        }
    }
}
