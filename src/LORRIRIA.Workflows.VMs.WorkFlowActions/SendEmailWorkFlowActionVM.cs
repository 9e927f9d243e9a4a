using System.Collections.Generic;
using System.Collections.ObjectModel;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows.WorkFlowActions;

namespace LORRIRIA.Workflows.VMs.WorkFlowActions
{
    /// <summary>
    /// Properties of a send e-mail action: its recipient, subject, text and the placeholders they may hold.
    /// </summary>
    public class SendEmailWorkFlowActionVM : WorkflowActionPropertiesVM
    {
        public SendEmailWorkFlowActionVM(SendEmailWorkFlowAction item, ViewService service)
            : base(item, service)
        {
        }

        public ObservableCollection<Contact> Contacts
        {
            get { return Preferences.Contacts; }
        }

        public IList<EmailSub> Replacements
        {
            get { return SendEmailWorkFlowAction.Replacements; }
        }
    }
}
