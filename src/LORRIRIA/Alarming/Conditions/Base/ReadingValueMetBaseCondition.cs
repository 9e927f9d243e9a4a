/*
 * Serves as the base for met alarm conditions that look at a single channel of a dataset in a
 * chosen unit. It adds a channel index and an alarm unit to the state that MetAlarmCondition
 * serializes. These are written after the base data and read back by a deserializing constructor
 * that chains to the base one. Subclasses use ConvertReadingToAlarmUnit to get a reading in the
 * alarm unit, and GetReadings limits the readings to that one channel.
 */
using LORRIRIA.Reports;
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORRIRIA
{
    /// <summary>
    /// Provides the common serialization, deserialization and 
    /// <see cref="ISerializable.GetObjectData(SerializationInfo, StreamingContext)"/> methods
    /// for a <see cref="MetAlarmCondition"/> which analyzes <see cref="ReadingValue"/>s.
    /// </summary>
    [Serializable]
    public abstract class ReadingValueMetAlarmCondition : MetAlarmCondition
    {
        private const string ChannelIndexSerializationName = nameof(ChannelIndex);
        private const string AlarmUnitSerializationName = nameof(AlarmUnit);

        private readonly int _channelIndex;
        private readonly Unit _alarmUnit;

        #region ISerializable Implementation

        public ReadingValueMetAlarmCondition(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Only this class's two names are handled here, since the base constructor reads its
            // own entries; a missing entry leaves its readonly field at the default value.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case ChannelIndexSerializationName:
                        _channelIndex = info.GetInt32(ChannelIndexSerializationName);
                        break;

                    case AlarmUnitSerializationName:
                        _alarmUnit = (Unit)info.GetValue(AlarmUnitSerializationName, typeof(Unit));
                        break;
                }
            }
        }

        #endregion

        public ReadingValueMetAlarmCondition(Dataset dataset, int lastReadingIndex, int channelIndex, Unit alarmUnit)
            : base(dataset, lastReadingIndex)
        {
            _channelIndex = channelIndex;
            _alarmUnit = alarmUnit;
        }

        public int ChannelIndex
        {
            get { return _channelIndex; }
        }

        public Unit AlarmUnit
        {
            get { return _alarmUnit; }
        }

        protected double ConvertReadingToAlarmUnit(int readingIndex)
        {
            // Converts the reading at readingIndex, taken from the base Dataset on this
            // condition's channel, into AlarmUnit.
            return DatasetConversionHelper.ConvertSingleReading(
                readingIndex,
                Dataset,
                ChannelIndex,
                AlarmUnit,
                0d);
        }

        protected override IEnumerable<ReadingData> GetReadings(ReadingValue reading)
        {
            // Returns a one-element sequence holding only this channel's value, so ChannelIndex
            // must be a valid index into ChannelValues.
            return new[] { reading.ChannelValues[ChannelIndex] };
        }

        #region ISerializable Implementation

        /// <inheritdoc />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base values are added first; the names written here must match the constants the
            // deserializing constructor reads back.
            base.GetObjectData(info, context);
            info.AddValue(ChannelIndexSerializationName, ChannelIndex);
            info.AddValue(AlarmUnitSerializationName, AlarmUnit);
        }

        #endregion
    }
}
