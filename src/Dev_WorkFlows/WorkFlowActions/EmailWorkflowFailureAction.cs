/*
 * Builds and sends an email that explains why a workflow failed. The email names the failed
 * action, lists its error messages, can list the affected devices, and lists the actions that
 * never ran. ProcessException supplies the messages through a callback that receives each
 * exception with its message. The email is sent only when a contact is set.
 */
using VelleNix;
using LORRIRIA.Email;
using static LORRIRIA.Extensions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public partial class EmailWorkflowFailureAction : WorkflowFailureAction
    {
        // DATA MEMBERS
        private Contact _contact;

        #region Overrides

        /// <summary>
        /// Action Name
        /// </summary>
        public override string Name
        {
            get
            {
                return WorkflowsRes.EmailActionName;
            }
        }

        public Contact Contact
        {
            get
            {
                return _contact;
            }
            set
            {
                _contact = value;
            }
        }

        public override void Execute(WorkFlowExecutionResult result)
        {
            var workflow = result.WorkFlow;

            // Assumes the workflow has a last failed action. Its name is used in both the first
            // body line and the subject.
            var failedAction = workflow.LastFailedAction;
            var actionName = failedAction.Name;

            #region
            List<string> emailErrorMessages = new List<string>();
            bool includeDeviceList = false;

            // Each exception passed to the callback adds its message. The device list is included
            // once any of those exceptions is not a DeviceWorkflowException.
            ProcessException(workflow.LastException, (exception, message) =>
            {
                emailErrorMessages.Add(message);
                includeDeviceList |= !(exception is DeviceWorkflowException);
            });
            #endregion

            #region

            StringBuilder builder = new StringBuilder();
            builder.AppendLine(string.Format(WorkflowsRes.ErrorActionFormat, workflow.Name, actionName));

            // Error Messages
            foreach (string errorMessage in emailErrorMessages)
            {
                builder.AppendLine(errorMessage);
            }
            builder.AppendLine();

            // Device List
            if (includeDeviceList)
            {
                // Each distinct device's display string is joined with the culture's list
                // separator and a space.
                string devices = string.Join(LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ", result.DistinctDevices.Select(a => a.ToDisplayString()));
                builder.AppendLine(WorkflowsRes.LoggerListColon);
                builder.AppendLine(devices);
                builder.AppendLine();
            }

            // Actions are skipped up to the failed one, and Skip(1) then drops that action too.
            // For example, actions A, B and C failing at B list only C. If the failed action is
            // not in the list, nothing is listed.
            var remainingActions = workflow.Actions.SkipWhile(a => a != failedAction).Skip(1);

            if (remainingActions.Any())
            {
                builder.AppendLine(WorkflowsRes.RemainingActionsListColon);
                foreach (WorkFlowAction action in remainingActions)
                {
                    builder.AppendLine(action.Name);
                }
            }

            var subject = string.Format(WorkflowsRes.ActionFailedErrorFormat, workflow.Name, actionName);
            var body = builder.ToString();

            // Without a contact, the message is built and then discarded.
            if (Contact != null)
            {
                EmailHelper.SendAsync(Contact.Email, subject, body);
            }
            #endregion
        }

        public override WorkFlowAction Clone()
        {
            // The clone carries over only the contact.
            return new EmailWorkflowFailureAction()
               {
                   Contact = this._contact,
               };
        }
        #endregion Overrides
    }
}
