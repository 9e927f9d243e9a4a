/*
 * Describes what to do when an alarm fires: an AlarmRuleAction, an executable path and a contact,
 * each raising change notification when set. A new action starts as Popup with an empty path and
 * no contact.
 */
using System;
using MTCommon;
using LORRIRIA.Email;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// What to do upon an alarm event
    /// </summary>
    [Serializable]
    public class AlarmAction : NotifyPropertyChangedBase, IAlarmPart
    {
        private AlarmRuleAction action;
        private string actionText = String.Empty;
        private Contact contact;

        public AlarmAction()
        {
            ExecutablePath = String.Empty;
            Action = AlarmRuleAction.Popup;
        }

        public AlarmRuleAction Action
        {
            get { return action; }
            // The setters have no equality check, so every assignment raises its notification.
            set
            {
                action = value;
                OnPropertyChanged("Action");
            }
        }

        public string ExecutablePath
        {
            get { return actionText; }
            set
            {
                actionText = value;
                OnPropertyChanged("ExecutablePath");
            }
        }

        public Contact Contact
        {
            get { return contact; }
            set
            {
                contact = value;
                OnPropertyChanged("Contact");
            }
        }

        /// <summary>
        /// The clone keeps only Action; its ExecutablePath stays empty and its Contact null, as in
        /// any new AlarmAction.
        /// </summary>
        public IAlarmPart GetBasicClone()
        {
            AlarmAction cloneAction = new AlarmAction();
            cloneAction.Action = Action;
            return cloneAction;
        }
    }
}
