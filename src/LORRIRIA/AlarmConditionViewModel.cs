/*
 * Wraps one alarm condition, a flag saying whether it was met, and a read-only view of its
 * MetAlarmCondition results for display in a list. It serializes itself by hand through
 * ISerializable. The deserialization constructor parks the results in a temporary field. The
 * OnDeserialized callback then wraps them in the read-only collection once the whole object graph
 * is restored, and clears the temporary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using MTCommon;
using LORRIRIA.Alarming;

namespace LORRIRIA
{
    /// <summary>
    ///     Represents a single condition from the alarm definition.
    ///     To be used in a list to enumerate all conditions which are met.
    /// </summary>
    [Serializable]
    public class AlarmConditionViewModel : NotifyPropertyChangedBase, ISerializable
    {
        private const string ConditionSerializationName = "Condition";
        private const string ResultsSerializationName = "Results";
        private const string IsMetSerializationName = "IsMet";
        private IEnumerable<MetAlarmCondition> _deserializedResults;
  
        private readonly AlarmCondition _condition;
        private ReadOnlyCollection<MetAlarmCondition> _results;
        private readonly bool _isMet;

        public AlarmConditionViewModel(SerializationInfo info, StreamingContext context)
        {
            // Entries are matched by name, so any that are absent leave their field at its
            // default: false for IsMet and null for the others, which also leaves Results null.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case ConditionSerializationName:
                        _condition = (AlarmCondition)info.GetValue(ConditionSerializationName, typeof(AlarmCondition));
                        break;
                    case ResultsSerializationName:
                        // Read back as an enumerable; GetObjectData writes an array, which
                        // satisfies this cast.
                        _deserializedResults = (IEnumerable<MetAlarmCondition>)info.GetValue(ResultsSerializationName, typeof(IEnumerable<MetAlarmCondition>));
                        break;
                    case IsMetSerializationName:
                        _isMet = info.GetBoolean(IsMetSerializationName);
                        break;
                }
            }
        }

        public AlarmConditionViewModel(AlarmCondition condition, bool isMet, IList<MetAlarmCondition> conditionResults)
        {
            _condition = condition;
            _isMet = isMet;
            // ReadOnlyCollection wraps the given list rather than copying it, so later changes to
            // that list show through Results.
            _results = new ReadOnlyCollection<MetAlarmCondition>(conditionResults);
        }

        public AlarmCondition Condition
        {
            get { return _condition; }
        }

        public ReadOnlyCollection<MetAlarmCondition> Results
        {
            get { return _results; }
        }

        public bool IsMet
        {
            get { return _isMet; }
        }

        public void AnnotateDataset(string annotation)
        {
            // Every result receives the same annotation text, and an empty Results list does
            // nothing.
            foreach (var result in this.Results)
            {
                result.Annotate(annotation);
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ConditionSerializationName, this.Condition);
            // Results are stored as a plain array instead of the ReadOnlyCollection wrapper.
            info.AddValue(ResultsSerializationName, this.Results.ToArray());
            info.AddValue(IsMetSerializationName, this.IsMet);
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (_deserializedResults != null)
            {
                _results = new ReadOnlyCollection<MetAlarmCondition>(_deserializedResults.ToList());
                _deserializedResults = null;
            }
        }
    }
}
