/*
 * Holds the settings for automatic email tests: whether they run, the interval and its type, and
 * the contacts to notify. Unlike EmailTestInformation, its properties simply store values and
 * raise no change notification. It serializes the same way, writing four keyed values in
 * GetObjectData and matching entry names in the private constructor. An absent entry keeps the
 * field's initial value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORRIRIA.Email {
    [Serializable]
    public sealed class EmailTestNotificationSettings : ISerializable {
        const string AutoTestEnabledSerializationName = nameof(IsAutoTestEnabled);
        const string TestIntervalSerializationName = nameof(TestInterval);
        const string RecipientsSerializationName = nameof(Recipients);
        const string TestIntervalTypeSerializationName = nameof(TestIntervalType);

        public EmailTestNotificationSettings()
        {
        }

        EmailTestNotificationSettings(SerializationInfo info, StreamingContext context)
        {
            // A missing Recipients entry leaves the empty array from the field initializer, but a
            // stored null replaces it with null.
            foreach (var entry in info) {
                switch (entry.Name) {
                    case AutoTestEnabledSerializationName: {
                        IsAutoTestEnabled = info.GetBoolean(entry.Name);

                        break;
                    }
                    case TestIntervalSerializationName: {
                        TestInterval = (TimeSpan) info.GetValue(entry.Name, typeof(TimeSpan));

                        break;
                    }
                    // The enum is read back through GetValue with its type and then cast, so the
                    // stored value must be convertible to EmailTestIntervalType.
                    case TestIntervalTypeSerializationName: {
                        TestIntervalType = (EmailTestIntervalType) info.GetValue(entry.Name, typeof(EmailTestIntervalType));

                        break;
                    }
                    case RecipientsSerializationName: {
                        // The collection is restored as whatever object was written, then cast to
                        // IEnumerable<Contact>.
                        Recipients = (IEnumerable<Contact>) info.GetValue(entry.Name, typeof(IEnumerable<Contact>));

                        break;
                    }
                }
            }
        }

        public bool IsAutoTestEnabled {
            get => _autoTestEnabled;
            set => _autoTestEnabled = value;
        }

        public TimeSpan TestInterval {
            get => _testInterval;
            set => _testInterval = value;
        }

        public EmailTestIntervalType TestIntervalType {
            get => _testIntervalType;
            set => _testIntervalType = value;
        }

        /// <summary>
        /// The setter stores the reference it is given, with no copy and no null check, so a caller
        /// can leave Recipients null.
        /// </summary>
        public IEnumerable<Contact> Recipients {
            get => _recipients;
            set => _recipients = value;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) {
                throw new ArgumentNullException(nameof(info));
            }

            info.AddValue(AutoTestEnabledSerializationName, IsAutoTestEnabled);
            info.AddValue(TestIntervalSerializationName, TestInterval);
            info.AddValue(TestIntervalTypeSerializationName, TestIntervalType);
            info.AddValue(RecipientsSerializationName, Recipients);
        }

        bool _autoTestEnabled;
        TimeSpan _testInterval;
        EmailTestIntervalType _testIntervalType;
        /// <summary>
        /// Starts as an empty array, so Recipients is non-null until a caller or deserialized data
        /// sets it otherwise.
        /// </summary>
        IEnumerable<Contact> _recipients = new Contact[0];
    }
}
