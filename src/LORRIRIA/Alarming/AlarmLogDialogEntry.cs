/*
 * Holds one alarm log record: an alarm rule, the time it triggered and the conditions that were
 * met, all exposed read-only. It serializes these three values under fixed names. On
 * deserialization it reads them back in a loop keyed on entry name, keeping the conditions in a
 * temporary field until the OnDeserialized callback moves them into the field behind Conditions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LORRIRIA.Alarming;

namespace LORRIRIA.Realtime
{
    [Serializable]
    public class AlarmLogDialogEntry : ISerializable
    {
        #region Serialization Constants

        private const string AlarmRuleSerializationName = nameof(AlarmRule);

        /// <summary>
        /// The stored name differs from the Conditions property name; changing any of these three
        /// names stops previously serialized entries from being read back.
        /// </summary>
        private const string MetConditionsSerializationName = "MetConditions";

        private const string TriggerTimeSerializationName = nameof(TriggerTime);

        #endregion

        /// <summary>
        /// This should only ever be populated when this object is deserialized.
        /// </summary>
        private IEnumerable<AlarmConditionViewModel> _deserializedMetConditions = null;

        private IEnumerable<AlarmConditionViewModel> _conditions;
        private AlarmRule _alarmRule;
        private DateTime _triggerTime;

        #region Constructor(s)

        public AlarmLogDialogEntry(AlarmRule rule, DateTime triggerTime, IEnumerable<AlarmConditionViewModel> metConditions)
        {
            _alarmRule = rule;
            _triggerTime = triggerTime;
            // The arguments are stored as given, with no null checks, and the sequence reference
            // is kept rather than copied.
            _conditions = metConditions;
        }

        /// <summary>
        /// Special constructor for serialization / deserialization.
        /// </summary>
        public AlarmLogDialogEntry(SerializationInfo info, StreamingContext context)
        {
            // Entry names not listed below are skipped, and any entry that is missing leaves its
            // field at the default value.
            foreach (var entry in info)
            {
                switch (entry.Name)
                {
                    case AlarmRuleSerializationName:
                        _alarmRule = (AlarmRule)info.GetValue(entry.Name, typeof(AlarmRule));
                        break;

                    case MetConditionsSerializationName:
                        // Objects read from SerializationInfo inside this constructor may not be
                        // fully deserialized yet, so the sequence is held here and only reaches
                        // Conditions once OnDeserialized runs.
                        _deserializedMetConditions = (IEnumerable<AlarmConditionViewModel>)info.GetValue(entry.Name, typeof(IEnumerable<AlarmConditionViewModel>));
                        break;
                    case TriggerTimeSerializationName:
                        _triggerTime = info.GetDateTime(entry.Name);
                        // This also writes the rule's LastTrigger, so the AlarmRule entry must
                        // already have been read earlier in the loop, or _alarmRule would still be
                        // null here; GetObjectData adds AlarmRule before TriggerTime, which gives
                        // that order.
                        _alarmRule.LastTrigger = _triggerTime;
                        break;
                }
            }
        }

        #endregion Constructor(s)

        #region Public Properties

        public AlarmRule AlarmRule
        {
            get { return _alarmRule; }
        }

        public DateTime TriggerTime
        {
            get { return _triggerTime; }
        }

        public IEnumerable<AlarmConditionViewModel> Conditions
        {
            get { return _conditions; }
        }

        #endregion Public Properties

        #region Custom Serialization

        /// <inheritdoc />
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(AlarmRuleSerializationName, this._alarmRule);
            info.AddValue(MetConditionsSerializationName, _conditions);
            info.AddValue(TriggerTimeSerializationName, _triggerTime);
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// <see cref="OnDeserializedAttribute"/> attribute defines a method that executes on deserialization.
        /// Here the deserialized conditions are moved into place and the temporary field is cleared.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _conditions = _deserializedMetConditions;
            _deserializedMetConditions = null;
        }

        #endregion Deserialization
    }
}
