/*
 * Sends an email when a workflow runs, with tokens such as #DeviceID# or #Date# in the subject and
 * body replaced from the trigger results. A static list of EmailSub entries, shared by all
 * instances, maps each token to a device-based, trigger-based or send-time value. Execute
 * substitutes the body with markup escaping, parses it as XAML, converts it to HTML and sends it
 * to the recipient with the substituted subject. EmailText, Recipient and Subject are serialized
 * under named keys and copied by Clone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security;
using System.Text;
using System.Windows.Documents;
using System.Windows.Markup;

using VelleNix;

using MTControls.Helpers.XAMLtoHTML;

using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    [Serializable]
    public class SendEmailWorkFlowAction : WorkFlowAction
    {
        private const string EmailTextPropertyString = "EmailText";
        private const string RecipientPropertyString = "Recipient";
        private const string SubjectPropertyString = "Subject";

        /// <summary>
        /// The order of this list is the order in which PerformSubstitutions applies the
        /// replacements.
        /// </summary>
        static SendEmailWorkFlowAction() // Static constructor so it only executes once
        {
            Replacements = new List<EmailSub>()
            {
                new DevicesEmailSub(
                    "#DeviceSerial#", 
                    WorkflowsRes.EmailActionSubSerialDesc, 
                    a => a.SerialNumber
                ),
                new DevicesEmailSub(
                    "#DeviceID#", 
                    WorkflowsRes.EmailActionSubIDDesc, 
                    a => a.ID
                ),
                new DevicesEmailSub(
                    "#DeviceName#", 
                    WorkflowsRes.EmailActionSubNameDesc, 
                    a => a.Name
                ),
                new DevicesEmailSub(
                    "#LogReadings#", 
                    WorkflowsRes.EmailActionSubReadingsDesc, 
                    a => a.Readings.ToString()
                ),
                new DevicesEmailSub(
                    "#LogInterval#", 
                    WorkflowsRes.EmailActionSubIntervalDesc, 
                    a => a.ReadingRate.ToString()
                ),
                new TriggersEmailSub(
                    "#TriggerName#", 
                    WorkflowsRes.EmailActionSubTriggerNameDesc, 
                    a => a.Name
                ),
                new TriggersEmailSub(
                    "#TriggerDescription#", 
                    WorkflowsRes.EmailActionSubTriggerDescDesc, 
                    a => a.Description
                ),
                new WildEmailSub(
                    "#Time#", 
                    WorkflowsRes.EmailActionSubTimeDesc, 
                    () => DateTime.Now.ToString(Helpers.GetShortTimeFormat())
                ),
                new WildEmailSub(
                    "#Date#", 
                    WorkflowsRes.EmailActionSubDateDesc, 
                    () => DateTime.Now.ToString(Helpers.GetShortDateFormat())
                )
            };
        }

        /// <summary>
        /// Reads the three stored values by key name; absent keys leave the defaults, so a stream
        /// without a Subject entry keeps Subject null.
        /// </summary>
        private SendEmailWorkFlowAction(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            SerializationInfoEnumerator _enum = info.GetEnumerator();
            while (_enum.MoveNext())
            {
                SerializationEntry entry = _enum.Current;
                switch (entry.Name)
                {
                    case EmailTextPropertyString:
                        EmailText = info.GetString(entry.Name);
                        break;

                    case RecipientPropertyString:
                        Recipient = (Contact)info.GetValue(entry.Name, typeof(Contact));
                        break;

                    case SubjectPropertyString:
                        Subject = info.GetString(entry.Name);
                        break;
                }
            }
        }
        public SendEmailWorkFlowAction()
        {
        }

        /// <summary>
        /// The default body joins three resource strings, with a line break after the first and a
        /// blank line after the second.
        /// </summary>
        private string _EmailText = string.Format("{0}\n{1}\n\n{2}",
                    WorkflowsRes.EmailActionText1,
                    WorkflowsRes.EmailActionText2,
                    WorkflowsRes.EmailActionText3);
        public string EmailText
        {
            get { return _EmailText; }
            set
            {
                if (value == _EmailText)
                {
                    return;
                }

                _EmailText = value;
                OnPropertyChanged(EmailTextPropertyString);
            }
        }

        private Contact _Recipient;
        public Contact Recipient
        {
            get { return _Recipient; }
            set
            {
                if (value == _Recipient)
                {
                    return;
                }

                _Recipient = value;
                OnPropertyChanged(RecipientPropertyString);
            }
        }

        private string _Subject;
        public string Subject
        {
            get { return _Subject; }
            set
            {
                if (value == _Subject)
                {
                    return;
                }

                _Subject = value;
                OnPropertyChanged(SubjectPropertyString);
            }
        }

        /// <summary>
        /// Filled once by the static constructor; the private setter lets other code read the list
        /// but not replace it.
        /// </summary>
        public static List<EmailSub> Replacements
        {
            get; private set;
        }

        public override string Name
        {
            get { return WorkflowsRes.EmailActionName; }
        }

        public override void Execute(WorkFlowExecutionResult results)
        {
            // Retrieve all the triggers at the time of execution and pass them to perform substitutions
            object xmlWorkaroundForAppendix = XamlReader.Parse(PerformSubstitutions(EmailText, results.Triggers, true));

            // Escaping in the body keeps substituted values, such as a device name containing < or
            // &, from breaking the XAML that XamlReader parses. The parsed object is expected to
            // be a Section so it can go into the FlowDocument.
            FlowDocument fd = new FlowDocument();
            fd.Blocks.Add(xmlWorkaroundForAppendix as Section);

            // The document is serialized back to XAML text so the HTML converter can work on it.
            string asHTML = HtmlFromXamlConverter.ConvertXamlToHtml(XamlWriter.Save(fd));

            // The subject is substituted without escaping because it is not parsed as markup.
            // Recipient must be set, since its Email is read below, which IsValid checks.
            string html = asHTML;

            // Send the substituted email
            EmailHelper.Send (Recipient.Email, PerformSubstitutions(Subject, results.Triggers), html, true);
        }

        /// <summary>
        /// Valid only with a recipient, plus a subject and a body that are not null, empty or
        /// whitespace.
        /// </summary>
        public override bool IsValid()
        {
            if (Recipient != null &&
                !string.IsNullOrWhiteSpace(Subject) &&
                !string.IsNullOrWhiteSpace(EmailText))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override WorkFlowAction Clone()
        {
            var copy = new SendEmailWorkFlowAction();
            copy.EmailText = this.EmailText;
            copy.Recipient = this.Recipient;
            copy.Subject = this.Subject;
            return copy;
        }

        /// <summary>
        /// Applies every replacement in list order, replacing all exact, case-sensitive occurrences
        /// of each token; a value is computed even when its token is absent. Because replacements
        /// run in sequence, a substituted value that itself contains a later token is replaced
        /// again. For example, triggers named A and B under a culture whose list separator is a
        /// comma turn "Alarm: #TriggerName#" into "Alarm: A, B".
        /// </summary>
        public string PerformSubstitutions(string s, IList<TriggerExecutionResult> triggers, bool escapeMarkup = false)
        {
            foreach (EmailSub item in Replacements)
            {
                string sub = item.GetSub(triggers);
                // SecurityElement.Escape turns <, >, &, quotes and apostrophes into XML entities.
                s = s.Replace(item.Name, escapeMarkup ? SecurityElement.Escape(sub) : sub);
            }

            return s;
        }

        /// <summary>
        /// These keys match the ones read by the serialization constructor; changing one breaks
        /// reading previously serialized data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(EmailTextPropertyString, EmailText);
            info.AddValue(RecipientPropertyString, Recipient);
            info.AddValue(SubjectPropertyString, Subject);
        }
    }
}
