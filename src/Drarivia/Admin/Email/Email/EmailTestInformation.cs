/*
 * Records the outcome of email tests: when one was last attempted, when one last succeeded, and
 * the exception message and stack trace. Each property calls OnPropertyChanged only when its value
 * actually changes. Serialization is custom. GetObjectData writes the four values under keys taken
 * from the property names, and the private constructor reads them back by matching each entry's
 * name, so both sides must use the same keys.
 */
using System;
using System.Runtime.Serialization;
using MTCommon;

namespace LORRIRIA.Email {
    [Serializable]
    public class EmailTestInformation : NotifyPropertyChangedBase, ISerializable {
        /// <summary>
        /// Keys come from nameof, so renaming a property also renames its stored key, and data
        /// written under the old name is then skipped on reading.
        /// </summary>
        const string LastTestAttemptUtcSerializationName = nameof(LastTestAttemptUtc);
        const string LastSuccessfulTestUtcSerializationName = nameof(LastSuccessfulTestUtc);
        const string ExceptionMessageSerializationName = nameof(ExceptionMessage);
        const string ExceptionStackTraceSerializationName = nameof(ExceptionStackTrace);

        public EmailTestInformation()
        {
        }

        /// <summary>
        /// Walks every entry instead of asking for each key. An entry with an unknown name is
        /// ignored, and a missing one leaves its property at the default (DateTime.MinValue or
        /// null). Values go through the property setters, so each non-default value calls
        /// OnPropertyChanged during construction.
        /// </summary>
        EmailTestInformation(SerializationInfo info, StreamingContext context)
        {
            foreach (var entry in info) {
                switch (entry.Name) {
                    case LastTestAttemptUtcSerializationName: {
                        LastTestAttemptUtc = (DateTime) info.GetValue(entry.Name, typeof(DateTime));

                        break;
                    }
                    case LastSuccessfulTestUtcSerializationName: {
                        LastSuccessfulTestUtc = (DateTime) info.GetValue(entry.Name, typeof(DateTime));

                        break;
                    }
                    case ExceptionMessageSerializationName: {
                        ExceptionMessage = info.GetString(entry.Name);
                        break;
                    }
                    case ExceptionStackTraceSerializationName: {
                        ExceptionStackTrace = info.GetString(entry.Name);
                        break;
                    }
                }
            }
        }

        public DateTime LastTestAttemptUtc {
            get => _lastTestAttemptUtc;
            set {
                // DateTime equality compares ticks only, so changing just the Kind (for example
                // Utc to Local at the same ticks) counts as no change and raises no notification.
                if (_lastTestAttemptUtc == value) {
                    return;
                }

                _lastTestAttemptUtc = value;
                OnPropertyChanged();
            }
        }

        public DateTime LastSuccessfulTestUtc {
            get => _lastSuccessfulTestUtc;
            set {
                if (_lastSuccessfulTestUtc == value) {
                    return;
                }

                _lastSuccessfulTestUtc = value;
                OnPropertyChanged();
            }
        }

        public string ExceptionMessage {
            get => _exceptionMessage;
            set {
                // Static string.Equals is ordinal and accepts nulls, so null to null is no change,
                // while null to an empty string is a change and notifies.
                if (string.Equals(_exceptionMessage, value)) {
                    return;
                }

                _exceptionMessage = value;
                OnPropertyChanged();
            }
        }

        public string ExceptionStackTrace {
            get => _exceptionStackTrace;
            set {
                if (string.Equals(_exceptionStackTrace, value)) {
                    return;
                }

                _exceptionStackTrace = value;
                OnPropertyChanged();
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) {
                throw new ArgumentNullException(nameof(info));
            }

            // All four values are written every time, including null strings and
            // DateTime.MinValue, so a round trip restores unset defaults as well as set values.
            info.AddValue(LastTestAttemptUtcSerializationName, LastTestAttemptUtc);
            info.AddValue(LastSuccessfulTestUtcSerializationName, LastSuccessfulTestUtc);
            info.AddValue(ExceptionMessageSerializationName, ExceptionMessage);
            info.AddValue(ExceptionStackTraceSerializationName, ExceptionStackTrace);
        }

        DateTime _lastTestAttemptUtc;
        DateTime _lastSuccessfulTestUtc;
        string _exceptionMessage;
        string _exceptionStackTrace;
    }
}
