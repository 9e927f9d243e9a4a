using System;
using System.Runtime.Serialization;
using VelleNix;

namespace LORRIRIA.Reports.Alarms
{
    /// <summary>
    /// The stored form of a dataset: its device, rate and readings with their annotations and met alarm limits.
    /// </summary>
    [Serializable]
    public class DatasetAlarmsStore : ISerializable
    {
        private const string DeviceSerializationName = "Device";
        private const string ReadingRateSerializationName = "ReadingRate";
        private const string ReadingsSerializationName = "Readings";
        private const string IsRealTimeSerializationName = "IsRealTime";
        private const string DownloadTimeSerializationName = "DownloadTime";
        private const string DescriptionSerializationName = "Description";
        private const string DatabaseKeySerializationName = "DatabaseKey";

        private readonly Device _device;
        private readonly Device.ReadingRateInfo _readingRate;
        private readonly Device.ReadingValue[] _readings;
        private readonly bool _isRealTime;
        private readonly DateTime _downloadTime;
        private readonly string _description;
        private readonly long _databaseKey;

        public DatasetAlarmsStore(Dataset dataset)
        {
            _device = dataset.Device;
            _readingRate = dataset.ReadingRate;
            _readings = new Device.ReadingValue[dataset.Readings.Count];
            dataset.Readings.CopyTo(_readings, 0);
            _isRealTime = dataset.IsRealTime;
            _downloadTime = dataset.DownloadTime;
            _description = dataset.DataSetDescription;
            _databaseKey = dataset.DatabaseKey;
        }

        protected DatasetAlarmsStore(SerializationInfo info, StreamingContext context)
        {
            _device = (Device)info.GetValue(DeviceSerializationName, typeof(Device));
            _readingRate = (Device.ReadingRateInfo)info.GetValue(ReadingRateSerializationName, typeof(Device.ReadingRateInfo));
            _readings = (Device.ReadingValue[])info.GetValue(ReadingsSerializationName, typeof(Device.ReadingValue[]));
            _isRealTime = info.GetBoolean(IsRealTimeSerializationName);
            _downloadTime = info.GetDateTime(DownloadTimeSerializationName);
            _description = info.GetString(DescriptionSerializationName);
            _databaseKey = info.GetInt64(DatabaseKeySerializationName);
        }

        /// <summary>
        /// The dataset this session already holds under the stored key, else a new one made from the stored readings.
        /// </summary>
        public Dataset GetPopulatedDataset()
        {
            var held = _databaseKey != 0 ? Dataset.Fetch(_databaseKey) : null;
            if (held != null)
            {
                return held;
            }

            var dataset = GetNewDataset();
            if (_databaseKey != 0)
            {
                dataset.DatabaseKey = _databaseKey;
            }
            return dataset;
        }

        /// <summary>
        /// The dataset an alarm restored from the log was raised on: the run this session holds or the repository stores under
        /// the key, which has every reading since; else the readings kept with the log, with no key when the repository gave
        /// no run (deleted, recycled, or a failure), so nothing stored is replaced by them.
        /// </summary>
        public Dataset GetAlarmDataset()
        {
            Dataset stored = null;
            if (_databaseKey != 0)
            {
                try
                {
                    stored = Dataset.Fetch(_databaseKey) ?? MTDB.GetDatasetByID(_databaseKey);
                }
                catch (Exception ex) when (!ex.IsCriticalException()) // the log is read at start, which a repository failure must not stop
                {
                }
            }
            if (stored != null && stored.Readings.Count >= _readings.Length)
                return stored;
            var kept = GetNewDataset();
            if (stored != null) // the repository's run short of readings the log holds: the log's copy stands for it
                kept.DatabaseKey = _databaseKey;
            return kept;
        }

        /// <summary>
        /// The dataset of a report file: the one this session holds under the written key when it is the same logger's same run,
        /// else a new one with no repository key (the key written may be another repository's, or one since emptied).
        /// </summary>
        public Dataset GetFileDataset()
        {
            var held = _databaseKey != 0 ? Dataset.Fetch(_databaseKey) : null;
            var start = _readings.Length > 0 ? _readings[0].TimeStamp : _device.StartDate;
            return held != null && held.Serial == _device.SerialNumber && held.StartTime == start ? held : GetNewDataset();
        }

        /// <summary>
        /// A new dataset made from the stored readings, with no repository key: an exported dataset imported as a new one.
        /// </summary>
        public Dataset GetNewDataset()
        {
            return new Dataset(_device, _readingRate, _readings, _isRealTime)
            {
                DownloadTime = _downloadTime,
                DataSetDescription = _description,
            };
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(DeviceSerializationName, _device);
            info.AddValue(ReadingRateSerializationName, _readingRate);
            info.AddValue(ReadingsSerializationName, _readings);
            info.AddValue(IsRealTimeSerializationName, _isRealTime);
            info.AddValue(DownloadTimeSerializationName, _downloadTime);
            info.AddValue(DescriptionSerializationName, _description);
            info.AddValue(DatabaseKeySerializationName, _databaseKey);
        }
    }
}
