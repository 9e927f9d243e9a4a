using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LORRIRIA.Email;
using LORRIRIA.Properties;

namespace LORRIRIA.Workflows
{
    /// <summary>
    /// Configuration for Workflow Runs
    /// </summary>
    [Serializable]
    public sealed class WorkflowSettings : ISerializable
    {
        // Serialization field names
        private const string ActionRetryEnabledSerializationName = "IsActionRetryEnabled";
        /// <summary>
        /// These names are the keys in the saved data. Renaming one means data saved under the old
        /// name is no longer read back.
        /// </summary>
        private const string ActionRetryCountSerializationName = "ActionRetryCount";
        private const string FailureEmailEnabledSerializationName = "IsFailureEmailEnabled";
        private const string EmailListSerializationName = "EmailRecipients";

        /// <summary>
        /// Backing field of <see cref="IsActionRetryEnabled"/>
        /// </summary>
        private bool _IsActionRetryEnabled;
        /// <summary>
        /// Backing field for <see cref="ActionRetryCount"/>
        /// </summary>
        private int _ActionRetryCount;
        /// <summary>
        /// Backing field of <see cref="IsFailureEmailEnabled"/>
        /// </summary>
        private bool _IsFailureEmailEnabled;
        /// <summary>
        /// Backing field of <see cref="EmailRecipients"/>
        /// </summary>
        private IEnumerable<Contact> _EmailRecipients;

        // Deserialization constructor
        private WorkflowSettings(SerializationInfo info, StreamingContext context)
        {
            // Walking the entries means a missing key is skipped. The field then keeps its
            // default: false, 0, or null for EmailRecipients, unlike the public constructor, which
            // sets an empty list.
            var enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;

                switch (item.Name)
                {
                    case ActionRetryEnabledSerializationName:
                        IsActionRetryEnabled = info.GetBoolean(item.Name);
                        break;

                    case ActionRetryCountSerializationName:
                        ActionRetryCount = info.GetInt32(item.Name);
                        break;

                    case FailureEmailEnabledSerializationName:
                        IsFailureEmailEnabled = info.GetBoolean(item.Name);
                        break;

                    case EmailListSerializationName:
                        // The stored object is cast back to the interface. Whatever concrete
                        // collection was written is what comes back.
                        EmailRecipients = (IEnumerable<Contact>)info.GetValue(item.Name, typeof(IEnumerable<Contact>));
                        break;
                }
            }
        }

        /// <summary>
        /// If an action retry should be attempted if an action fails
        /// </summary>
        public bool IsActionRetryEnabled
        {
            get { return _IsActionRetryEnabled; }
            set { _IsActionRetryEnabled = value; }
        }

        /// <summary>
        /// Number of times an action should be attempted in a row(Off if IsActionRetryEnabled is False)
        /// </summary>
        public int ActionRetryCount
        {
            get { return _ActionRetryCount; }
            // No range check is made, so zero and negative counts are stored as given.
            set { _ActionRetryCount = value; }
        }

        /// <summary>
        /// If an email should be sent when a run fails
        /// </summary>
        public bool IsFailureEmailEnabled
        {
            get { return _IsFailureEmailEnabled; }
            set { _IsFailureEmailEnabled = value; }
        }

        /// <summary>
        /// Email recipients(Ignored if IsFailureEmailEnabled is False)
        /// </summary>
        public IEnumerable<Contact> EmailRecipients
        {
            get { return _EmailRecipients; }
            // Null is accepted, so readers cannot count on a non-null collection.
            set { _EmailRecipients = value; }
        }

        /// <summary>
        /// Populates a serialization object with the settings' properties
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The argument is checked before any value is written.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            info.AddValue(ActionRetryEnabledSerializationName, IsActionRetryEnabled);
            info.AddValue(ActionRetryCountSerializationName, ActionRetryCount);

            info.AddValue(FailureEmailEnabledSerializationName, IsFailureEmailEnabled);
            // The collection is stored as set. A null value is written as null.
            info.AddValue(EmailListSerializationName, EmailRecipients);
        }

        /// <summary>
        /// Settings with no retries and no e-mail recipients
        /// </summary>
        public WorkflowSettings()
        {
            // Starts with an empty list so recipients can be enumerated without a null check.
            // Retry and e-mail start off, and the count starts at 0.
            EmailRecipients = new List<Contact>();
        }
    }
}
