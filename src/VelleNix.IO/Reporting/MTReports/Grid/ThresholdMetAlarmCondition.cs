using System;
using System.Runtime.Serialization;
using System.Text;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>Describes a listing of a <see cref="VelleNix.Dataset"/> and when and starting at a specific reading a <see cref="LORRIRIA.Alarms.Rules.ThresholdAlarmRule"/> was met.</summary>
    [Serializable]
    public class ThresholdMetAlarmCondition : ReadingValueMetAlarmCondition
    {
        /// <summary>
        /// These names are the stored keys; renaming one makes existing serialized data load that
        /// field as its default.
        /// </summary>
        private const string FirstTimeSerializationName = "FirstTime";
        private const string FirstReadingSerializationName = "FirstReading";
        private const string LastTimeSerializationName = "LastTime";
        private const string LastReadingSerializationName = "LastReading";
        private const string FirstReadingIndexSerializationName = "FirstReadingIndex";

        /// <summary>
        /// Captured once from the dataset and serialized as they are, so a deserialized condition
        /// reports these values without reading the dataset again.
        /// </summary>
        private readonly DateTime _firstTime;
        private readonly double _firstReading;
        private readonly DateTime _lastTime;
        private readonly double _lastReading;
        private readonly int _firstReadingIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThresholdMetAlarmCondition"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        public ThresholdMetAlarmCondition(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Entries are enumerated instead of read by name because a direct Get call throws
            // SerializationException when a key is absent; a stream without FirstReadingIndex
            // loads index 0. Keys written by the base class fall through the default case.
            var et = info.GetEnumerator();
            while (et.MoveNext())
            {
                var item = et.Current;
                switch (item.Name)
                {
                    case FirstTimeSerializationName:
                        _firstTime = info.GetDateTime(item.Name);
                        break;
                    case FirstReadingSerializationName:
                        _firstReading = info.GetDouble(item.Name);
                        break;
                    case LastTimeSerializationName:
                        _lastTime = info.GetDateTime(item.Name);
                        break;
                    case LastReadingSerializationName:
                        _lastReading = info.GetDouble(item.Name);
                        break;
                    case FirstReadingIndexSerializationName:
                        _firstReadingIndex = info.GetInt32(item.Name);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThresholdMetAlarmCondition"/> class from the first and last readings of the <see cref="VelleNix.Dataset" />.
        /// </summary>
        public ThresholdMetAlarmCondition(Dataset dataset, int lastReadingIndex, int channelIndex, Unit alarmUnit, int firstReadingIndex)
            : base(dataset, lastReadingIndex, channelIndex, alarmUnit)
        {
            _firstReadingIndex = firstReadingIndex;

            _firstTime = dataset.Readings[firstReadingIndex].TimeStamp;
            // Readings are converted to the alarm unit here, which is why the description labels
            // both values with AlarmUnit.Label.
            _firstReading = ConvertReadingToAlarmUnit(firstReadingIndex);

            _lastTime = Dataset.Readings[LastReadingIndex].TimeStamp;
            _lastReading = ConvertReadingToAlarmUnit(LastReadingIndex);
        }

        /// <summary>The time the reading occurred.</summary>
        public DateTime FirstTime => _firstTime;

        /// <summary>The alarmed value.</summary>
        public double FirstReading => _firstReading;

        /// <summary>The time the reading occurred.</summary>
        public DateTime LastTime => _lastTime;

        /// <summary>The alarmed value.</summary>
        public double LastReading => _lastReading;

        /// <summary>Gets the description of the alarm for display in grids.</summary>
        protected override string GetDescription()
        {
            var sb = new StringBuilder();

            // Arguments are passed as channel description, device text, first reading, unit label
            // and first time; the format resource's placeholders follow this order.
            sb.AppendFormat(
                AlarmRuleRes.ThresholdTriggerDescFormat,
                Dataset.Device.Channels[ChannelIndex].Description, 
                Dataset.Device.ToDisplayString(),
                FirstReading,
                AlarmUnit.Label,
                FirstTime);

            // Compared by index, not time: a single-reading condition gets one sentence, while two
            // readings with equal timestamps still get the last-time clause.
            if(LastReadingIndex != _firstReadingIndex)
            {
                sb.Append(' ');
                sb.AppendFormat(
                    AlarmRuleRes.ThresholdTriggerLastTimeFormat,
                    LastReading,
                    AlarmUnit.Label,
                    LastTime);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Obtain the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base entries are written first; the reading constructor ignores key order, but each
            // name must match a case there.
            base.GetObjectData(info, context);
            info.AddValue(FirstTimeSerializationName, FirstTime);
            info.AddValue(FirstReadingSerializationName, FirstReading);
            info.AddValue(LastTimeSerializationName, LastTime);
            info.AddValue(LastReadingSerializationName, LastReading);
            // The index has no public property, so the field is written directly.
            info.AddValue(FirstReadingIndexSerializationName, _firstReadingIndex);
        }
    }
}
