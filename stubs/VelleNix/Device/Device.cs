// Stand-in for the maker's VelleNix device SDK: a logger, its settings and the operations on it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VelleNix.Channels;
using VelleNix.Communications;
using VelleNix.Configuration;
using VelleNix.Helpers;
using VelleNix.ModelInformation;

namespace VelleNix
{
    public delegate void DeviceEventHandler<T>(Device sender, T e);

    /// <summary>
    /// A data logger. The logger's memory is what it sampled at its reading rate since its start
    /// date (see <see cref="Sample"/>); a device with nothing behind it answers from the readings it holds.
    /// </summary>
    [Serializable]
    public partial class Device
    {
        private readonly object sync = new object();
        private List<ReadingValue> memory = new List<ReadingValue>();
        private bool isBusy;
        private int progress = -1;
        private DeviceStatus status = DeviceStatus.Stopped;
        [NonSerialized] private Task realtime;
        [NonSerialized] private Device origin; // the logger a copy was made of, which the copy's resets and calibrations reach
        [NonSerialized] private volatile bool realtimeRunning;

        public Device()
        {
            Features = new DeviceFeatures();
            Channels = new ChannelCollection { Owner = this };
            ConfigParameters = new ConfigParameterCollection
            {
                { ConfigTypes.DeviceID, new DeviceIDConfigParameter() },
                { ConfigTypes.Password, new PasswordConfigParameter() },
                { ConfigTypes.TriggerSettings, new TriggerSettingsConfigParameter() },
                { ConfigTypes.Logging, new LoggingConfigParameter() },
                { ConfigTypes.LaunchDateTimeZone, new LaunchDateTimeZoneConfigParameter { TimeZone = TimeZoneInfo.Local } },
            };
            ModelInformation = new ModelData(DeviceModel.Unknown, 0, new ModelRevision(1, 0));
            ReadingRate = new ReadingRateInfo(60);
            ID = string.Empty;
            SerialNumber = string.Empty;
            Name = string.Empty;
            EngineeringUnitStatus = new EngineeringUnitStatus();
            StartDate = Extensions.MTEPOCH;
            StopDate = Extensions.MTEPOCH;
            CalibrationDate = Extensions.MTEPOCH;
            MaxReadings = 32768;
        }

        /// <summary>Loads a device and its readings from a comma-separated file written by <see cref="SaveData"/>.</summary>
        public Device(string fileName)
            : this()
        {
            FileName = fileName;
            var lines = File.ReadAllLines(fileName);
            var header = lines.First().Split(',');
            for (int i = 1; i < header.Length; i++)
            {
                var unit = Units.Unit.AllUnits.FirstOrDefault(u => header[i].EndsWith("(" + u.Label + ")")); // a column is headed "name (unit)"
                Channels.Add(new ChannelAnalog(unit == null ? header[i] : header[i].Substring(0, header[i].Length - unit.Label.Length - 2).Trim(), unit ?? Units.None.Instance));
            }
            Name = SerialNumber = Path.GetFileNameWithoutExtension(fileName);
            memory = lines.Skip(1).Where(l => l.Length > 0).Select(l => l.Split(','))
                .Select(p => p.Length == header.Length ? p : throw new FormatException("A row does not hold a value for each column: " + string.Join(",", p)))
                .Select(p => new ReadingValue(DateTime.Parse(p[0], CultureInfo.InvariantCulture), p.Skip(1).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())).ToList();
            if (memory.Count > 0)
            {
                StartDate = memory[0].TimeStamp;
                StopDate = memory[memory.Count - 1].TimeStamp;
                if (memory.Count > 1)
                    ReadingRate = new ReadingRateInfo((memory[1].TimeStamp.ToUniversalTime() - memory[0].TimeStamp.ToUniversalTime()).TotalSeconds);
            }
        }

        #region Events
        [field: NonSerialized] public event DeviceEventHandler<AsyncCompletedEventArgs> StartCompleted;
        [field: NonSerialized] public event DeviceEventHandler<AsyncCompletedEventArgs> StopCompleted;
        [field: NonSerialized] public event DeviceEventHandler<AsyncCompletedEventArgs> ResetCompleted;
        [field: NonSerialized] public event DeviceEventHandler<AsyncCompletedEventArgs> RefreshCompleted;
        [field: NonSerialized] public event DeviceEventHandler<AsyncCompletedEventArgs> FirmwareUpdateCompleted;
        [field: NonSerialized] public event DeviceEventHandler<DownloadCompletedEventArgs> DownloadCompleted;
        [field: NonSerialized] public event DeviceEventHandler<StatusChangedEventArgs> StatusChanged;
        [field: NonSerialized] public event DeviceEventHandler<ProgressChangedEventArgs> ProgressChanged;
        [field: NonSerialized] public event DeviceEventHandler<Exception> ErrorThrown;
        [field: NonSerialized] public event EventHandler IsBusyChanged;
        [field: NonSerialized] public event EventHandler<RealTimeReadingsRetrievedEventArgs> RealtimeReadingRetrieved;
        #endregion

        #region Identity and settings
        public string ID
        {
            get { return ((DeviceIDConfigParameter)ConfigParameters[ConfigTypes.DeviceID]).ID; }
            set { ((DeviceIDConfigParameter)ConfigParameters[ConfigTypes.DeviceID]).ID = value; }
        }
        public string SerialNumber { get; set; }
        public string Name { get; private set; }
        public string FullName { get; private set; }
        public string FileName { get; private set; }
        public virtual string DisplayName { get { return string.IsNullOrEmpty(ID) ? SerialNumber : ID + " (" + SerialNumber + ")"; } }
        public long Address { get; private set; }
        public ModelData ModelInformation { get; protected set; }
        /// <summary>The model (two bytes) and two unset unit bytes: the four bytes the Device Parser takes before the configuration; the model gives the channels.</summary>
        public byte[] ModelInfo
        {
            get { return BitConverter.GetBytes((ushort)ModelInformation.Model).Concat(new byte[2]).ToArray(); }
        }
        public DeviceFeatures Features { get; protected set; }
        public ChannelCollection Channels { get; protected set; }
        public ConfigParameterCollection ConfigParameters { get; private set; }

        public PasswordConfigParameter Password
        {
            get { return (PasswordConfigParameter)ConfigParameters[ConfigTypes.Password]; }
            set { ConfigParameters[ConfigTypes.Password] = value; }
        }
        public EngineeringUnitStatus EngineeringUnitStatus { get; set; }
        public TriggerSettings TriggerSettings
        {
            get { return ((TriggerSettingsConfigParameter)ConfigParameters[ConfigTypes.TriggerSettings]).Settings; }
            set { ((TriggerSettingsConfigParameter)ConfigParameters[ConfigTypes.TriggerSettings]).Settings = value; }
        }
        public PowerStatusInfo PowerStatus { get; set; }
        public ThermocoupleTypes ThermocoupleType { get; set; }
        /// <summary>The settings as the logger keeps them: ID, then the logging settings.</summary>
        public byte[] Configuration
        {
            get { return ConfigParameters[ConfigTypes.DeviceID].GetBytes().Concat(EncodeSettings()).ToArray(); }
            set { UpdateConfigurationParameters(value); }
        }
        public Device Parent { get; set; }
        public DeviceProviderBase Provider { get; set; }
        public CommStream Stream { get; set; }
        public ReadingRateInfo ReadingRate { get; set; }
        public virtual IEnumerable<ReadingRateInfo> SupportedReadingRates
        {
            get { return new double[] { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 21600, 43200, 86400 }.Select(s => new ReadingRateInfo(s)); }
        }
        public DateTime StartDate { get; set; }
        public DateTime StopDate { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime StopTime { get; set; }
        public DateTime CalibrationDate { get; set; }
        public TimeSpan TimeZoneOffset { get; set; }
        public Version HardwareRevision { get; set; }
        public Version DigitalHardwareVersion { get; set; }
        public Version DigitalSoftwareVersion { get; set; }
        public long MaxReadings { get; set; }
        public int StopReading { get; set; }
        public bool IsWrapEnabled { get; set; }
        public bool IsPushbuttonEnabled { get; set; }
        public bool FastTimeoutCheck { get; set; }
        public bool IsPasswordSet { get { return !string.IsNullOrEmpty(Password.Password); } }
        public int TriggerCount { get; protected set; }
        public int Wraps { get { return IsWrapEnabled ? (int)(memory.Count / System.Math.Max(1, MaxReadings)) : 0; } } // a full memory without wraparound stopped, not wrapped
        public ReadingValue LastRealTimeValue { get; private set; }
        #endregion

        #region State
        public bool COMConnected { get { return Provider != null; } }
        public bool IsReady { get { return !IsBusy; } }
        public bool IsRunning { get { return CurrentStatus == DeviceStatus.Running || CurrentStatus == DeviceStatus.DelayedStart; } }
        public bool IsArmed { get { return CurrentStatus == DeviceStatus.DelayedStart; } }
        public bool IsRealtimeReading { get { return realtimeRunning; } }
        public bool HasData { get { lock (sync) return Logged().Any(); } }
        public DeviceStatus PreviousStatus { get; private set; }

        /// <summary>The status as text, e.g. "Running" or "Downloading 50%".</summary>
        public string Status
        {
            get { return progress >= 0 ? string.Format(Properties.Resources.DownloadingNumFormat, progress + "%") : CurrentStatus == DeviceStatus.DelayedStart ? Properties.Resources.DelayedStart : CurrentStatus.ToString(); }
        }

        public DeviceStatus CurrentStatus
        {
            get
            {
                var current = status == DeviceStatus.DelayedStart && StartDate <= DateTime.Now ? DeviceStatus.Running : status;
                return current == DeviceStatus.Running && HasReachedStop ? DeviceStatus.Stopped : current;
            }
            private set { ChangeStatus(value, CurrentStatus); }
        }

        private void ChangeStatus(DeviceStatus value, DeviceStatus previous)
        {
            if (status == value && previous == value)
                return;
            PreviousStatus = previous;
            status = value;
            var handler = StatusChanged;
            if (handler != null)
                handler(this, new StatusChangedEventArgs(PreviousStatus, value));
            RaiseProgressChanged(100); // the device list redraws on progress: a start or stop made outside Run (a workflow's) shows too
        }

        /// <summary>Whether a started logger has passed its stop date, logged its stop reading, or filled its memory without wraparound.</summary>
        private bool HasReachedStop
        {
            get
            {
                double logged = (DateTime.UtcNow - StartDate.ToUniversalTime()).TotalSeconds / ReadingRate.Seconds + 1;
                return (StopDate > StartDate && StopDate <= DateTime.Now)
                    || (StopReading > 0 && logged >= StopReading)
                    || (!IsWrapEnabled && logged >= MaxReadings);
            }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            protected set
            {
                isBusy = value;
                var handler = IsBusyChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        /// <summary>The number of readings in the logger.</summary>
        public int Readings
        {
            get { lock (sync) { return Logged().Count(); } }
        }
        #endregion

        #region Setters
        public void SetName(string name) { Name = name; }
        public void SetFullName(string name) { FullName = name; }
        public void SetAddress(long address) { Address = address; }
        public void SetStartDelay(double seconds) { StartDate = DateTime.UtcNow.AddSeconds(seconds).ToLocalTime(); }
        public void UpdateDeviceID(string id) { ID = id; RaiseProgressChanged(100); } // the device list shows the new ID, as after the other writes
        public void UpdateConfigurationParameters(byte[] configuration)
        {
            var id = (DeviceIDConfigParameter)ConfigParameters[ConfigTypes.DeviceID];
            int used = id.Read(configuration);
            if (used > 0)
                DecodeSettings(configuration.Skip(used).ToArray());
        }

        /// <summary>Takes the logging settings from their configuration parameter.</summary>
        public void UpdateConfigurationParameters()
        {
            DecodeSettings(ConfigParameters[ConfigTypes.Logging].ConfigBytes);
        }
        public bool IsCloudEnabled() { return Features.IsWireless; }
        public bool ValidatePassword(string password) { return !IsPasswordSet || Password.Password == password; }
        public void ForceStatus(bool stopped) { if (stopped) Stop(); else CurrentStatus = DeviceStatus.Running; }
        public void UpdateTriggerSettings(TriggerMode mode) { TriggerSettings.Status.TriggerMode = mode; }
        #endregion

        #region Simulation
        /// <summary>What the logger reads at a time; null when nothing is behind the device.</summary>
        protected virtual ReadingValue Sample(DateTime time)
        {
            return null;
        }

        /// <summary>What the logger reads at a time when read every given number of seconds (in real time).</summary>
        protected virtual ReadingValue Sample(DateTime time, double seconds)
        {
            return Sample(time);
        }

        internal IEnumerable<ReadingValue> Logged()
        {
            if (!HasSensor)
                return memory;
            var end = (IsRunning || (status != DeviceStatus.Stopped && StopDate <= StartDate) ? DateTime.Now : StopDate).ToUniversalTime();
            var start = StartDate.ToUniversalTime(); // the logger counts elapsed time, across a change of the clock too
            if (StartDate <= Extensions.MTEPOCH || end < start)
                return Enumerable.Empty<ReadingValue>();
            long count = System.Math.Min(MaxReadings, (long)((end - start).TotalSeconds / ReadingRate.Seconds) + 1);
            if (StopReading > 0)
                count = System.Math.Min(count, StopReading);
            return Enumerable.Range(0, (int)count).Select(i => Sample(start.AddSeconds(i * ReadingRate.Seconds).ToLocalTime()));
        }

        private bool HasSensor
        {
            get { return Sample(DateTime.Now) != null; }
        }

        private void Run(Action work, DeviceEventHandler<AsyncCompletedEventArgs> completed)
        {
            Task.Factory.StartNew(() =>
            {
                Exception error = null;
                try
                {
                    IsBusy = true;
                    work();
                    RaiseProgressChanged(100);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    IsBusy = false;
                }
                if (completed != null)
                    completed(this, new AsyncCompletedEventArgs(error, false, null));
            });
        }
        #endregion

        #region Operations
        public void Start()
        {
            if (!HasSensor)
                throw new DeviceNotFoundException("There is no logger behind this device.");
            if (this is MiWiDevice wireless)
                wireless.LastCommunication = DateTime.Now; // it was last heard as it was started
            lock (sync)
            {
                if (StartDate <= DateTime.Now)
                    StartDate = DateTime.Now;
                if (StopDate <= StartDate) // a timed stop stays
                    StopDate = Extensions.MTEPOCH;
                memory.Clear();
            }
            CurrentStatus = StartDate > DateTime.Now ? DeviceStatus.DelayedStart : DeviceStatus.Running; // outside the lock: status handlers wait on the UI thread, which reads the readings
        }

        public void StartAsync()
        {
            Run(Start, StartCompleted);
        }

        /// <summary>Starts with the settings of a template device, now or at its start date.</summary>
        public void StartAsync(bool delayed, Device template)
        {
            Run(() =>
            {
                string id = ID;
                var password = Password;
                WriteSettings(template);
                if (template.SerialNumber != SerialNumber)
                {
                    ID = id; // a template made from another logger gives its settings, not its name or password
                    Password = password;
                }
                if (!delayed)
                    StartDate = DateTime.Now;
                Start();
            }, StartCompleted);
        }

        public void Stop()
        {
            var before = CurrentStatus; // the stop date set below makes a running logger read as stopped already
            lock (sync)
            {
                memory = Logged().ToList();
                StopDate = memory.Count > 0 ? memory[memory.Count - 1].TimeStamp : DateTime.Now;
            }
            ChangeStatus(DeviceStatus.Stopped, before);
        }

        public void StopAsync()
        {
            Run(Stop, StopCompleted);
        }

        /// <summary>Refuses a write to a logger that is not connected: a stored or downloaded dataset's copy of it, or a copy whose logger was taken off since.</summary>
        private void CheckConnected()
        {
            if (!COMConnected || origin != null && !origin.COMConnected)
                throw new DeviceNotFoundException("The logger is not connected.");
        }

        public void Reset()
        {
            CheckConnected();
            if (origin != null)
            {
                origin.Reset();
                return;
            }
            lock (sync)
            {
                memory.Clear();
                StartDate = StopDate = Extensions.MTEPOCH;
            }
            CurrentStatus = DeviceStatus.Stopped;
        }

        public void ResetAsync()
        {
            Run(Reset, ResetCompleted);
        }

        /// <summary>Reads the logger's state again; nothing is behind a simulated logger to read, so it only reports the reading done.</summary>
        public void Refresh()
        {
            RaiseProgressChanged(100);
        }

        /// <summary>Tells the listeners how far an operation of the logger has come.</summary>
        protected void RaiseProgressChanged(int percent)
        {
            var handler = ProgressChanged;
            if (handler != null)
                handler(this, new ProgressChangedEventArgs(percent, null));
        }

        public void RefreshAsync()
        {
            // Run reports the reading done when it ends.
            Run(() => { }, RefreshCompleted);
        }

        /// <summary>Reads the readings in the logger into a new dataset.</summary>
        public Dataset Download()
        {
            List<ReadingValue> readings;
            lock (sync)
                readings = Logged().ToList();
            var dataset = new Dataset(Snapshot(), ReadingRate, readings, false); // the logger as it was: later settings do not rename or rescale these readings
            LastDownload = dataset;
            dataset.UpdateDownloadDate(DateTime.Now);
            return dataset;
        }

        /// <summary>A copy of the logger as it is now, not connected and doing nothing: what a dataset holds.</summary>
        public Device Snapshot()
        {
            var copy = Clone();
            copy.Provider = null;
            copy.Stream = null;
            copy.isBusy = false;
            copy.progress = -1;
            return copy;
        }

        public void DownloadAsync(bool all = true)
        {
            Task.Factory.StartNew(() =>
            {
                Dataset result = null;
                Exception error = null;
                try
                {
                    IsBusy = true;
                    progress = 0;
                    result = Download();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    progress = -1;
                    IsBusy = false;
                }
                var handler = DownloadCompleted;
                if (handler != null)
                    handler(this, new DownloadCompletedEventArgs(result, error));
            });
        }

        internal Dataset LastDownload { get; set; }

        /// <summary>Reads the logger every interval until <see cref="StopRealtime"/>; a logger already read in real time goes on as it is.</summary>
        public void StartRealtime(int seconds)
        {
            if (!HasSensor)
                throw new DeviceNotFoundException("There is no logger behind this device.");
            if (realtimeRunning)
                return;
            realtimeRunning = true;
            realtime = Task.Factory.StartNew(() =>
            {
                var due = DateTime.UtcNow; // each reading is due one interval after the last was due; after a pause, one reading now
                while (realtimeRunning)
                {
                    var reading = Sample(DateTime.Now, seconds);
                    LastRealTimeValue = reading;
                    var handler = RealtimeReadingRetrieved;
                    if (handler != null)
                        handler(this, new RealTimeReadingsRetrievedEventArgs(new List<ReadingValue> { reading }));
                    due = due.AddSeconds(seconds);
                    if (due < DateTime.UtcNow)
                        due = DateTime.UtcNow; // after a sleep of the computer, one reading now rather than every one missed
                    while (realtimeRunning && DateTime.UtcNow < due)
                        System.Threading.Thread.Sleep(100);
                }
            }, TaskCreationOptions.LongRunning);
        }

        public void StopRealtime()
        {
            realtimeRunning = false;
        }

        /// <summary>Takes the settings of another device (the properties dialog's copy).</summary>
        public void WriteSettings(Device settings)
        {
            if (settings == null || ReferenceEquals(settings, this))
                return;
            ID = settings.ID;
            ReadingRate = settings.ReadingRate;
            StartDate = settings.StartDate;
            StopDate = settings.StopDate;
            StopReading = settings.StopReading;
            IsWrapEnabled = settings.IsWrapEnabled;
            Password = (PasswordConfigParameter)settings.Password.Clone();
            TriggerSettings = settings.TriggerSettings.Clone();
            EngineeringUnitStatus = settings.EngineeringUnitStatus;
            for (int i = 0; i < System.Math.Min(Channels.Count, settings.Channels.Count); i++)
                if (Channels[i].SensorUnit == settings.Channels[i].SensorUnit)
                    Channels[i].CopySettings(settings.Channels[i]);
            if (this is IShockRecordingModeDevice && settings is IShockRecordingModeDevice)
                ((IShockRecordingModeDevice)this).ShockRecordingMode = ((IShockRecordingModeDevice)settings).ShockRecordingMode;
            if (this is MiWiDevice && settings is MiWiDevice) // the radio channel and report interval
                ((MiWiDevice)this).WirelessStatus = (MiWiWirelessStatusConfigParameter)((MiWiDevice)settings).WirelessStatus.Clone();
            RaiseProgressChanged(100);
        }

        public bool RequiresResetBeforeWriteSettings(Device settings)
        {
            return IsRunning || !Equals(settings.ReadingRate, ReadingRate);
        }

        /// <summary>The configuration parameters written with the settings whose bytes differ from another device's.</summary>
        public IList<ConfigParameter> GetChangedConfigParameters(Device other)
        {
            ConfigParameters[ConfigTypes.Logging].Update(EncodeSettings());
            other.ConfigParameters[ConfigTypes.Logging].Update(other.EncodeSettings());
            return ConfigParameters.Where(p => p.UpdateOn != UpdateOn.Never).Where(p => other.ConfigParameters[p.Type] == null || !p.GetBytes().SequenceEqual(other.ConfigParameters[p.Type].GetBytes())).ToList();
        }

        public void WriteSerialNumber(string serialNumber)
        {
            SerialNumber = serialNumber;
            RaiseProgressChanged(100);
        }

        public void WriteCalibration()
        {
            WriteCalibration(DateTime.Today);
        }

        public void WriteCalibration(DateTime date, bool resetFirst = false)
        {
            CheckConnected();
            if (resetFirst)
                Reset();
            CalibrationDate = date;
            if (origin != null) // the Start dialog's copy: the logger takes the calibration set on it
            {
                origin.CalibrationDate = date;
                for (int i = 0; i < Channels.Count; i++)
                    origin.Channels[i].Calibration = new List<double>(Channels[i].Calibration);
            }
            RaiseProgressChanged(100);
        }

        public void FirmwareUpdateAsync(string fileName)
        {
            Run(() => UpdateFirmware(fileName), FirmwareUpdateCompleted);
        }

        /// <summary>
        /// Loads firmware from a Motorola S-record file as the logger's bootloader does: every record's type, length
        /// and checksum (and the S5/S6 record count) is checked before anything is written; then the data records
        /// (S1-S3) are written, with their progress, and a revision in the header record (S0, e.g. "RHTx2001 2.5") becomes the logger's.
        /// </summary>
        private void UpdateFirmware(string fileName)
        {
            var records = new List<KeyValuePair<long, byte[]>>();
            string header = string.Empty;
            foreach (var line in File.ReadAllLines(fileName).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (line.Length < 4 || line.Length % 2 != 0 || line[0] != 'S' || line[1] < '0' || line[1] > '9' || line[1] == '4')
                    throw new InvalidDataException("Not an S-record: " + line);
                int type = line[1] - '0';
                int width = new[] { 2, 2, 3, 4, 0, 2, 3, 4, 3, 2 }[type];
                var bytes = Enumerable.Range(1, line.Length / 2 - 1).Select(i => byte.Parse(line.Substring(i * 2, 2), NumberStyles.HexNumber)).ToArray();
                if (bytes.Length != bytes[0] + 1 || bytes[0] < width + 1)
                    throw new InvalidDataException("Bad record length: " + line);
                if (bytes.Sum(b => b) % 256 != 0xFF)
                    throw new InvalidDataException("Bad record checksum: " + line);
                long address = bytes.Skip(1).Take(width).Aggregate(0L, (a, b) => a << 8 | b);
                var data = bytes.Skip(1 + width).Take(bytes[0] - width - 1).ToArray();
                if (type == 0)
                    header = System.Text.Encoding.ASCII.GetString(data);
                else if (type <= 3)
                    records.Add(new KeyValuePair<long, byte[]>(address, data));
                else if (type <= 6 && address != records.Count)
                    throw new InvalidDataException("The record count does not match: " + line);
                else if (type >= 7)
                    break;
            }
            if (records.Count == 0)
                throw new InvalidDataException("The firmware file holds no data records.");
            for (int r = 0, percent = 0; r < records.Count; r++)
            {
                if ((r + 1) * 100 / records.Count > percent)
                    RaiseProgressChanged(percent = (r + 1) * 100 / records.Count);
            }
            var revision = System.Text.RegularExpressions.Regex.Match(header, @"(\d+)\.(\d+)");
            if (revision.Success)
                ModelInformation.UpdateRevision(new ModelRevision(int.Parse(revision.Groups[1].Value), int.Parse(revision.Groups[2].Value)));
        }

        /// <summary>
        /// The same logger as another device of its kind with its serial number, so a settings copy equals its logger.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Device;
            if (other == null || string.IsNullOrEmpty(SerialNumber))
                return ReferenceEquals(this, obj);
            return GetType() == other.GetType() && SerialNumber == other.SerialNumber;
        }

        public override int GetHashCode()
        {
            return string.IsNullOrEmpty(SerialNumber) ? System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this) : SerialNumber.GetHashCode();
        }

        /// <summary>A copy to change settings on before they are written.</summary>
        public Device Clone()
        {
            var copy = (Device)MemberwiseClone();
            copy.Channels = new ChannelCollection { Owner = copy };
            foreach (var channel in Channels)
                copy.Channels.Add(channel.Clone());
            copy.ConfigParameters = ConfigParameters.Clone();
            copy.downloadWorker = null;
            copy.origin = origin ?? this;
            copy.EngineeringUnitStatus = new EngineeringUnitStatus { Enabled = EngineeringUnitStatus.Enabled };
            return copy;
        }

        public bool IsCompatibleWithDevice(Device other)
        {
            return other != null && other.ModelInformation.Model == ModelInformation.Model && other.Channels.Count == Channels.Count;
        }

        /// <summary>One line describing the logger and its memory, for a memory dump.</summary>
        public string RetrieveMemory(bool includeReadings)
        {
            var parts = new List<string> { SerialNumber, ID, ModelInformation.Model.ToString(), Status, StartDate.ToString("o"), ReadingRate.Seconds.ToString(CultureInfo.InvariantCulture), Readings.ToString() };
            if (includeReadings)
                parts.AddRange(Logged().SelectMany(r => r.ChannelValues.Select(v => v.Value.ToString(CultureInfo.InvariantCulture))));
            return string.Join(",", parts);
        }
        #endregion

        #region Files and raw data
        /// <summary>Appends the rows (all lines after the header) of one comma-separated stream to another.</summary>
        public MemoryStream CombineFile(MemoryStream first, MemoryStream second, CultureInfo culture)
        {
            var result = new MemoryStream();
            var writer = new StreamWriter(result);
            foreach (var line in ReadLines(first))
                writer.WriteLine(line);
            foreach (var line in ReadLines(second).Skip(1))
                writer.WriteLine(line);
            writer.Flush();
            result.Position = 0;
            return result;
        }

        /// <summary>Writes a comma-separated stream to the device's file, split every maxRows rows with the header repeated; returns the first file.</summary>
        public string SaveData(MemoryStream data, int maxRows)
        {
            var lines = ReadLines(data).ToList();
            string baseName = Path.Combine(Path.GetDirectoryName(FileName) ?? Path.GetTempPath(), Path.GetFileNameWithoutExtension(FileName ?? SerialNumber));
            string first = baseName + ".csv";
            var rows = lines.Skip(1).ToList();
            for (int part = 0, name = 0; part == 0 || part < rows.Count; part += System.Math.Max(1, maxRows), name++)
            {
                var file = name == 0 ? first : baseName + new string('^', name) + ".csv";
                File.WriteAllLines(file, lines.Take(1).Concat(rows.Skip(part).Take(System.Math.Max(1, maxRows))));
            }
            return first;
        }

        private static IEnumerable<string> ReadLines(MemoryStream stream)
        {
            stream.Position = 0;
            var reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
                yield return line;
        }

        /// <summary>Decodes raw logger data: per reading, one little-endian Int16 per channel, in hundredths.</summary>
        public Dataset TranslateDataToReading(byte[] data, bool isRealTime = false, object progress = null)
        {
            int width = System.Math.Max(1, Channels.Count) * 2;
            var readings = new List<ReadingValue>();
            var start = StartDate.ToUniversalTime();
            for (int i = 0; i + width <= data.Length; i += width)
                readings.Add(TranslateRealTimeReading(data.Skip(i).Take(width).ToArray(), start.AddSeconds(readings.Count * ReadingRate.Seconds).ToLocalTime()));
            return new Dataset(this, ReadingRate, readings, isRealTime);
        }

        public ReadingValue TranslateRealTimeReading(byte[] data)
        {
            return TranslateRealTimeReading(data, DateTime.Now);
        }

        private static ReadingValue TranslateRealTimeReading(byte[] data, DateTime time)
        {
            var values = new double[data.Length / 2];
            for (int c = 0; c < values.Length; c++)
                values[c] = BitConverter.ToInt16(data, c * 2) / 100.0;
            return new ReadingValue(time, values);
        }

        /// <summary>A device of the model in the first two type bytes, with one channel per following nonzero byte (its unit), set up from its configuration.</summary>
        public static Device CreateVirtualDevice(byte[] types, byte[] configuration)
        {
            var device = CreateVirtualDevice((DeviceModel)(types.Length > 1 ? BitConverter.ToUInt16(types, 0) : 0));
            if (types.Skip(2).Any(t => t != 0))
                device.Channels.Clear();
            foreach (var type in types.Skip(2).Where(t => t != 0))
                device.Channels.Add(new ChannelAnalog("Channel " + (device.Channels.Count + 1), Units.Unit.AllUnits[(type - 1) % Units.Unit.AllUnits.Count]));
            device.Configuration = configuration;
            return device;
        }

        public static Device CreateVirtualDevice(DeviceModel model)
        {
            var device = model == DeviceModel.OctPro || model == DeviceModel.MiniMTA ? new OctProAnalog() : model == DeviceModel.PR140 ? new PR140() : new Device();
            device.ModelInformation = new ModelData(model, 0, new ModelRevision(1, 0));
            device.SetName(model.ToString()); // what a saved alarm condition names its logger by
            if (model == DeviceModel.RHTx2001 || model == DeviceModel.CO2)
            {
                device.Channels.Add(new ChannelAnalog("Temperature", Units.TemperatureC.Instance));
                device.Channels.Add(new ChannelAnalog("Humidity", Units.HumidityRH.Instance));
            }
            if (model == DeviceModel.CO2)
                device.Channels.Add(new ChannelAnalog("CO2", Units.PartsPerMillion.Instance));
            if (model == DeviceModel.PR140)
                device.Channels.Add(new ChannelAnalog("Pressure", Units.PSIA.Instance));
            if (model == DeviceModel.rc7)
                foreach (var axis in new[] { "X", "Y", "Z" })
                    device.Channels.Add(new ChannelAnalog(axis + " Axis", Units.Gravities.Instance));
            if (model == DeviceModel.RHTx2001 || model == DeviceModel.CO2 || model == DeviceModel.PR140 || model == DeviceModel.rc7) // the models simulated loggers have
                SimulatedLogger.SetLoggingFeatures(device);
            return device;
        }
        #endregion

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
