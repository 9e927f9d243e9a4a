// Stand-in for the maker's VelleNix device SDK: a dataset of timestamped readings from one device.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VelleNix
{
    /// <summary>
    /// Gives an object the key of its row in the program's repository.
    /// </summary>
    public interface IHaveDatabaseKey
    {
        long DatabaseKey { get; set; }
    }

    public class DataPointsAddedEventArgs : EventArgs
    {
        public DataPointsAddedEventArgs(IList<Device.ReadingValue> values)
        {
            Values = values;
        }

        public IList<Device.ReadingValue> Values { get; private set; }
    }

    /// <summary>
    /// The readings of a device over a span of time.
    /// </summary>
    [Serializable]
    public class Dataset : IHaveDatabaseKey
    {
        private static readonly Dictionary<long, WeakReference> Keyed = new Dictionary<long, WeakReference>();
        private readonly ObservableCollection<Device.ReadingValue> readings;
        private long databaseKey;
        [NonSerialized] private List<DateTime> times;

        public Dataset(Device device, Device.ReadingRateInfo readingRate, bool isRealTime)
            : this(device, readingRate, new List<Device.ReadingValue>(), isRealTime)
        {
        }

        public Dataset(Device device, Device.ReadingRateInfo readingRate, IList<Device.ReadingValue> readings, bool isRealTime)
        {
            Device = device;
            ReadingRate = readingRate;
            IsRealTime = isRealTime;
            this.readings = new ObservableCollection<Device.ReadingValue>(readings);
            Number();
            DownloadTime = DateTime.Now;
            DataSetDescription = device.DisplayName;
            device.LastDownload = this;
        }

        [field: NonSerialized]
        public event EventHandler<DataPointsAddedEventArgs> DataPointsAdded;

        public Device Device { get; private set; }
        public Device.ReadingRateInfo ReadingRate { get; private set; }
        public bool IsRealTime { get; private set; }
        public DateTime DownloadTime { get; set; }
        public string DataSetDescription { get; set; }
        public string Serial { get { return Device.SerialNumber; } }

        public ObservableCollection<Device.ReadingValue> Readings
        {
            get { return readings; }
        }

        /// <summary>The readings as the download buffered them.</summary>
        public IList<Device.ReadingValue> DataBuffer
        {
            get { return readings; }
        }

        public DatasetHeader Header { get; } = new DatasetHeader();

        /// <summary>The time of each reading; the list is made again only when readings were added.</summary>
        public IList<DateTime> Time
        {
            get
            {
                var cached = times;
                if (cached == null || cached.Count != readings.Count)
                    times = cached = readings.Select(r => r.TimeStamp).ToList();
                return cached;
            }
        }

        public DateTime StartTime
        {
            get { return readings.Count > 0 ? readings[0].TimeStamp : Device.StartDate; }
        }

        public DateTime EndTime
        {
            get { return readings.Count > 0 ? readings[readings.Count - 1].TimeStamp : Device.StopDate; }
        }

        public long DatabaseKey
        {
            get { return databaseKey; }
            set
            {
                databaseKey = value;
                lock (Keyed)
                    Keyed[value] = new WeakReference(this);
            }
        }

        /// <summary>The dataset's key as older reports stored it.</summary>
        public long LegacyDatasetId
        {
            get { return databaseKey; }
        }

        public void AddReading(Device.ReadingValue reading)
        {
            AddReadingRange(new[] { reading });
        }

        public void AddReadingRange(Device.ReadingValue[] values)
        {
            foreach (var value in values)
            {
                value.Number = readings.Count + 1;
                readings.Add(value);
            }
            var handler = DataPointsAdded;
            if (handler != null)
                handler(this, new DataPointsAddedEventArgs(values));
        }

        public void UpdateDownloadDate(DateTime time)
        {
            DownloadTime = time;
        }

        /// <summary>The dataset in this session that holds a repository key.</summary>
        public static Dataset Fetch(long databaseKey)
        {
            lock (Keyed)
            {
                WeakReference found;
                return Keyed.TryGetValue(databaseKey, out found) ? found.Target as Dataset : null;
            }
        }

        private void Number()
        {
            for (int i = 0; i < readings.Count; i++)
                readings[i].Number = i + 1;
        }
    }

    /// <summary>What identifies a dataset wherever it is copied.</summary>
    [Serializable]
    public class DatasetHeader
    {
        public Guid Guid { get; } = Guid.NewGuid();
    }
}
