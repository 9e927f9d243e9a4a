using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.Serialization;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// Met condition for no readings from a device.
    /// </summary>
    [Serializable]
    public class NoReadingsMetAlarmCondition : MetAlarmCondition
    {
        /// <summary>
        /// This key is shared by GetObjectData and the deserializing constructor. Renaming it stops
        /// previously serialized data from restoring the time.
        /// </summary>
        const string LastReadingTimeSerializationName = "LastReadingTime";

        /// <summary>
        /// Deserializing constructor.
        /// </summary>
        /// <param name="info">The serialization info used for deserialization.</param>
        /// <param name="context">The serialization context used for deserialization.</param>
        public NoReadingsMetAlarmCondition(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The entries are scanned rather than read directly, so data without this key still
            // deserializes and leaves the time at default(DateTime).
            foreach (var entry in info)
            {
                if (entry.Name == LastReadingTimeSerializationName)
                {
                    _lastReadingTime = info.GetDateTime(entry.Name);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the NoReadingsMetAlarmCondition class.
        /// </summary>
        /// <param name="dataset">The dataset associated with this condition.</param>
        /// <param name="lastReadingIndex">The past reading index that started this condition.</param>
        public NoReadingsMetAlarmCondition(Dataset dataset, int lastReadingIndex)
            : base(dataset, lastReadingIndex)
        {
            // A negative index means no reading started the condition. The time then stays at its
            // default, and GetDescription uses the format without a time.
            if (LastReadingIndex >= 0)
            {
                _lastReadingTime = dataset.Readings[LastReadingIndex].TimeStamp;
            }
        }

        /// <summary>
        /// Set only in the constructors.
        /// </summary>
        readonly DateTime _lastReadingTime;
        /// <summary>
        /// Gets the last time a reading was received from this device.
        /// </summary>
        public DateTime LastReadingTime { get { return _lastReadingTime; } }

        /// <summary>
        /// Gets the description of this condition.
        /// </summary>
        /// <returns>The condition description.</returns>
        protected override string GetDescription()
        {
            // Same negative-index rule: with no starting reading there is no meaningful time to
            // show.
            if (LastReadingIndex < 0)
            {
                return string.Format(AlarmRuleRes.NoReadingsTriggerFormat, Dataset.Device.ToDisplayString());
            }

            string triggerTimeString = string.Format(AlarmRuleRes.NoReadingsTriggerTimeFormat,
                Dataset.Device.ToDisplayString(),
                LastReadingTime);

            return triggerTimeString;
        }

        /// <summary>
        /// Gets the time this condition becomes active.
        /// </summary>
        /// <returns>The time this condition becomes active.</returns>
        protected override DateTime GetTriggerTime()
        {
            // Returns the current time on every call, not the last reading time.
            return DateTime.Now;
        }
        /// <summary>
        /// Gets the channel values of a reading from the device.
        /// </summary>
        /// <param name="reading">The reading from the device.</param>
        /// <returns>The reading channel values.</returns>
        protected override System.Collections.Generic.IEnumerable<VelleNix.Device.ReadingData> GetReadings(VelleNix.Device.ReadingValue reading)
        {
            // Returns every channel value of the reading, with no filtering.
            return reading.ChannelValues;
        }

        #region ISerializable

        /// <summary>
        /// Performs the serialization for this object.
        /// </summary>
        /// <param name="info">The object used to serialize this object.</param>
        /// <param name="context">The serialization context used to in serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base fields are stored with this key so the deserializing constructor's base call
            // can restore them.
            base.GetObjectData(info, context);

            // Written even when no reading started the condition, in which case it holds
            // default(DateTime).
            info.AddValue(LastReadingTimeSerializationName, LastReadingTime);
        }

        #endregion
    }
}
