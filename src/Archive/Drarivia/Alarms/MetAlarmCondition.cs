/*
 * An abstract alarm condition ties an alarm to one reading in a dataset, found by index, and
 * records when it fired. Subclasses supply the readings that belong to the alarm and the
 * description text. The base class caches the description, works out the trigger time, adds
 * annotations to the alarm's readings and writes the dataset back through MTDB.ImportDataset. It
 * round-trips through ISerializable as three named entries: dataset, index and trigger time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORRIRIA
{
    [Serializable]
    public abstract class MetAlarmCondition : ISerializable
    {
        #region Constants
        /// <summary>
        /// These names are shared by GetObjectData and the deserializing constructor, so renaming
        /// one side breaks the round trip.
        /// </summary>
        private const string DatasetSerializationName = "Dataset";
        private const string LastReadingIndexSerializationName = "LastReadingIndex";
        private const string TriggerTimeSerializationName = "TriggerTime";
        #endregion

        #region Fields
        private string _description;
        private DateTime _triggerTime;
        private readonly VelleNix.Dataset _dataset;
        private readonly int _lastReadingIndex;
        #endregion

        #region Methods
        protected abstract IEnumerable<VelleNix.Device.ReadingData> GetReadings(VelleNix.Device.ReadingValue reading);
        protected abstract string GetDescription();
        #endregion

        #region Constructors
        /// <summary>
        /// Entries are matched by name as they are enumerated, not read by fixed key. A missing
        /// entry leaves its field at the default (null dataset, index 0, DateTime.MinValue) instead
        /// of throwing, and the stored trigger time is restored rather than recomputed.
        /// </summary>
        public MetAlarmCondition(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case DatasetSerializationName:
                        var store = (Reports.Alarms.DatasetAlarmsStore)info.GetValue(entry.Name, typeof(Reports.Alarms.DatasetAlarmsStore));
                        _dataset = store.GetAlarmDataset(); // the stored run, not the readings kept with the log up to the alarm
                        break;

                    case LastReadingIndexSerializationName:
                        _lastReadingIndex = info.GetInt32(entry.Name);
                        break;

                    case TriggerTimeSerializationName:
                        _triggerTime = info.GetDateTime(entry.Name);
                        break;
                }
            }
        }

        /// <summary>
        /// The trigger time is fixed here by calling the virtual GetTriggerTime. An override
        /// therefore runs before the subclass constructor body and cannot rely on fields that body
        /// sets.
        /// </summary>
        public MetAlarmCondition(VelleNix.Dataset dataset, int lastReadingIndex)
        {
            _dataset = dataset;
            _lastReadingIndex = lastReadingIndex;
            _triggerTime = GetTriggerTime();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The value comes from GetDescription on first read and is cached only if it is not blank,
        /// so a null or whitespace result is requested again on every read.
        /// </summary>
        public String Description
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_description))
                {
                    _description = GetDescription();
                }
                return _description;
            }
        }
        public VelleNix.Dataset Dataset { get { return _dataset; } }
        public int LastReadingIndex { get { return _lastReadingIndex; } }
        public DateTime TriggerTime { get { return _triggerTime; } }
        #endregion

        #region Methods
        /// <summary>
        /// A negative index means there is no reading, so the current local time is used, e.g. -1
        /// gives DateTime.Now. Otherwise the time is the timestamp of the reading at that index.
        /// </summary>
        protected virtual DateTime GetTriggerTime()
        {
            if (LastReadingIndex < 0) return DateTime.Now;
            return Dataset.Readings[LastReadingIndex].TimeStamp;
        }

        /// <summary>
        /// Each reading that GetReadings yields for the alarm's reading gets the annotation. Blank
        /// annotations are replaced and others have it appended on a new line, so "A" then "B"
        /// becomes "A" + Environment.NewLine + "B".
        /// </summary>
        public void Annotate(string annotation)
        {
            if (LastReadingIndex < 0) return; // a no-readings result from a logger that has sent none has no reading
            var readingToAnnotate = Dataset.Readings[LastReadingIndex];
            VelleNix.Device.ReadingData currentReading = default(VelleNix.Device.ReadingData);
            foreach (var reading in GetReadings(readingToAnnotate))
            {
                currentReading = reading;

                if (string.IsNullOrWhiteSpace(currentReading.Annotation))
                {
                    currentReading.Annotation = annotation;
                }
                else
                {
                    currentReading.Annotation += Environment.NewLine + annotation;
                }
            }

            // The whole dataset is imported once, after every reading is updated, even when
            // GetReadings yielded nothing.
            MTDB.ImportDataset(Dataset);
        }
        public override string ToString()
        {
            return Description;
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Virtual so subclasses can add their own entries; they need the three base entries too,
        /// or the deserializing constructor leaves those fields at defaults.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(DatasetSerializationName, Dataset);
            info.AddValue(LastReadingIndexSerializationName, this.LastReadingIndex);
            info.AddValue(TriggerTimeSerializationName, this.TriggerTime);
        }
        #endregion
    }
}
