// Stand-in for the maker's MT.Cloud client library: the client of the cloud server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MT.Cloud.Common;
using MT.Cloud.Common.DB.ModelDefs;
using MT.Cloud.DB.API.ApiData;
using VelleNix;
using VelleNix.Units;

namespace MT.Cloud.DB.API
{
    /// <summary>
    /// A session with a cloud server: logs in to an account and keeps the account's loggers and readings.
    /// </summary>
    public class MT4Api
    {
        public enum ApiProp
        {
            ConnectionState,
            AccountState,
            SessionOpen,
            AuthenticationData,
            CloudLoginKey,
            CloudLoginKeyRefreshed,
            MaxLoggersCount,
            MaximumAllowedVirtualLoggers,
            LoggersClaimedByMyAccount,
        }

        public class ApiPropertyChangedEventArgs : EventArgs
        {
            public ApiPropertyChangedEventArgs(ApiProp prop, object oldValue, object newValue)
            {
                Prop = prop;
                OldValue = oldValue;
                NewValue = newValue;
            }

            public ApiProp Prop { get; private set; }
            public object OldValue { get; private set; }
            public object NewValue { get; private set; }
        }

        private CloudAccount _account;
        private ConnectionStates _connectionState = ConnectionStates.Disconnected;
        private UserAuth.ValidationResults _accountState = UserAuth.ValidationResults.ConnectionFailure;
        private string _authenticationData;
        private CloudFileUploadContainer _container;

        public event EventHandler<ApiPropertyChangedEventArgs> ApiPropertyChanged;

        /// <summary>Asks the program the state of the account's loggers; raised after logging in.</summary>
        public event EventHandler<QueryLoggerStatesEventArgs> QueryLoggerStates;

        /// <summary>The address ("host:port") of the server.</summary>
        public string ServerAddress { get; set; }

        public bool MapTemperature { get; set; }

        public bool MapTemperatureManuallyPromptable { get; set; }

        public ConnectionStates ConnectionState
        {
            get { return _connectionState; }
            private set { Set(ApiProp.ConnectionState, ref _connectionState, value); }
        }

        public UserAuth.ValidationResults AccountState
        {
            get { return _accountState; }
            private set { Set(ApiProp.AccountState, ref _accountState, value); }
        }

        /// <summary>The key that logs the account in again.</summary>
        public string AuthenticationData
        {
            get { return _authenticationData; }
            private set
            {
                var old = _authenticationData;
                Set(ApiProp.AuthenticationData, ref _authenticationData, value);
                if (old != value)
                    Raise(ApiProp.CloudLoginKey, old, value ?? string.Empty);
            }
        }

        public bool IsConnected
        {
            get { return ConnectionState == ConnectionStates.Connected; }
        }

        public bool IsLoggedIn
        {
            get { return IsConnected && _account != null; }
        }

        public uint MaximumAllowedLoggers
        {
            get { return _account == null ? 0 : _account.MaxLoggers; }
        }

        public string[] LoggersClaimedByMyAccount
        {
            get
            {
                lock (Server.Sync)
                    return Server.Loggers.Values.Where(l => l.Owner != null && l.Owner == _account).Select(l => l.Serial).ToArray();
            }
        }

        private CloudServer Server
        {
            get { return CloudServer.At(ServerAddress); }
        }

        #region Session

        public CloudResult Login(string username, string password, Func<bool> cancel)
        {
            if (cancel != null && cancel())
                return CloudResult.CancelledOperation;
            CloudAccount account;
            lock (Server.Sync)
                account = Server.Accounts.FirstOrDefault(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase) && a.Password == password);
            if (account == null)
                return Fail(CloudResult.WrongCredentials);
            string key = Guid.NewGuid().ToString("N");
            lock (Server.Sync)
                account.Keys.Add(key);
            return Open(account, key);
        }

        public CloudResult Login(string key, Func<bool> cancel)
        {
            if (cancel != null && cancel())
                return CloudResult.CancelledOperation;
            if (string.IsNullOrWhiteSpace(key))
                return Fail(CloudResult.LoginRequired);
            CloudAccount account;
            lock (Server.Sync)
                account = Server.Accounts.FirstOrDefault(a => a.Keys.Contains(key));
            return account == null ? Fail(CloudResult.TokenInvalid) : Open(account, key);
        }

        public void Logout()
        {
            if (_account != null)
                lock (Server.Sync)
                    _account.Keys.Remove(_authenticationData);
            _account = null;
            AuthenticationData = null;
            ConnectionState = ConnectionStates.Disconnected;
            Raise(ApiProp.LoggersClaimedByMyAccount, null, LoggersClaimedByMyAccount);
        }

        private CloudResult Fail(CloudResult result)
        {
            ConnectionState = ConnectionStates.Disconnected;
            return result;
        }

        private CloudResult Open(CloudAccount account, string key)
        {
            _account = account;
            ConnectionState = ConnectionStates.Connected;
            AccountState = UserAuth.ValidationResults.Valid;
            AuthenticationData = key;
            Raise(ApiProp.MaxLoggersCount, null, MaximumAllowedLoggers);
            Raise(ApiProp.LoggersClaimedByMyAccount, null, LoggersClaimedByMyAccount);

            var handler = QueryLoggerStates;
            if (handler != null)
            {
                List<CloudLogger> loggers;
                lock (Server.Sync)
                    loggers = Server.Loggers.Values.Where(l => l.Owner == account).ToList();
                var args = new QueryLoggerStatesEventArgs(loggers.Select(l => new QueriedLogger(l.Serial, l.ID)).ToList());
                handler(this, args);
                lock (Server.Sync)
                    foreach (var queried in args.QueriedLoggers)
                        loggers.First(l => l.Serial == queried.SerialNumber).State = queried.LoggerState;
            }
            return CloudResult.Success;
        }

        #endregion

        #region Loggers

        public UnitType[] GetSupportedUnitTypes()
        {
            return IsLoggedIn ? (UnitType[])Enum.GetValues(typeof(UnitType)) : new UnitType[0];
        }

        public CloudResult AddLoggerToMyAccount(Device device)
        {
            if (!IsLoggedIn)
                return CloudResult.LoginRequired;
            lock (Server.Sync)
            {
                CloudLogger logger;
                if (Server.Loggers.TryGetValue(device.SerialNumber, out logger) && logger.Owner != null)
                    return logger.Owner == _account ? CloudResult.Success : CloudResult.AccessDenied;
                if (Server.Loggers.Values.Count(l => l.Owner == _account) >= _account.MaxLoggers)
                    return CloudResult.DeviceLimitExceeded;
                if (logger == null)
                    Server.Loggers[device.SerialNumber] = logger = new CloudLogger { Serial = device.SerialNumber };
                logger.Owner = _account;
                Describe(logger, device);
            }
            Raise(ApiProp.LoggersClaimedByMyAccount, null, LoggersClaimedByMyAccount);
            return CloudResult.Success;
        }

        public CloudResult RemoveLoggerFromMyAccount(Device device)
        {
            CloudResult result = Mine(device.SerialNumber, (logger, server) => server.Loggers.Remove(logger.Serial));
            if (result.IsSuccess())
                Raise(ApiProp.LoggersClaimedByMyAccount, null, LoggersClaimedByMyAccount);
            return result;
        }

        public Task<List<DeviceCloudResult>> AddLoggers(IEnumerable<Device> devices)
        {
            return Task.Factory.StartNew(() => devices.Select(d => new DeviceCloudResult(d, AddLoggerToMyAccount(d))).ToList());
        }

        public Task<List<DeviceCloudResult>> RemoveLoggers(IEnumerable<Device> devices)
        {
            return Task.Factory.StartNew(() => devices.Select(d => new DeviceCloudResult(d, RemoveLoggerFromMyAccount(d))).ToList());
        }

        /// <summary>Refreshes the logger's description from the device; when it went away, marks it offline.</summary>
        public CloudResult UpdateLoggerInfo(Device device, bool dispose, bool forceUpdate)
        {
            return Mine(device.SerialNumber, (logger, server) =>
            {
                if (forceUpdate)
                    Describe(logger, device);
                if (dispose)
                    logger.State = LoggerStates.Offline;
            });
        }

        public CloudResult SetLoggerState(Device device, LoggerStates state)
        {
            return Mine(device.SerialNumber, (logger, server) => logger.State = state);
        }

        /// <summary>Tells the server the logger is no longer connected here.</summary>
        public CloudResult RemoveDevice(string serialNumber)
        {
            return Mine(serialNumber, (logger, server) => logger.State = LoggerStates.Disconnected);
        }

        /// <summary>What the server knows of a logger, for this account.</summary>
        public LocalDeviceInformation GetLocalDeviceInformation(Device device)
        {
            lock (Server.Sync)
            {
                CloudLogger logger;
                Server.Loggers.TryGetValue(device.SerialNumber, out logger);
                return new LocalDeviceInformation(logger != null && logger.Owner != null,
                    logger != null && _account != null && logger.Owner == _account,
                    logger != null && logger.State == LoggerStates.Active);
            }
        }

        #endregion

        #region Readings

        /// <summary>Closes the logger's open series and opens a new one.</summary>
        public CloudResult StartLoggerSeries(Device device)
        {
            return Mine(device.SerialNumber, (logger, server) =>
            {
                if (logger.OpenSeries != null)
                    logger.OpenSeries.Closed = true;
                Describe(logger, device);
                logger.Series.Add(new CloudSeries { ModelBytes = logger.ModelBytes, ConfigBytes = logger.ConfigBytes });
            });
        }

        public CloudResult EndLoggerSeries(Device device)
        {
            return Mine(device.SerialNumber, (logger, server) =>
            {
                if (logger.OpenSeries != null)
                    logger.OpenSeries.Closed = true;
            });
        }

        /// <summary>Adds readings to the logger's open series, each as one little-endian Int16 per channel, in hundredths.</summary>
        public CloudResult AddLoggerReadings(Device device, Device.ReadingValue[] readings)
        {
            CloudResult result = CloudResult.Success;
            CloudResult access = Mine(device.SerialNumber, (logger, server) =>
            {
                var series = logger.OpenSeries;
                if (series == null)
                {
                    result = CloudResult.SeriesClosed;
                    return;
                }
                foreach (var reading in readings)
                    series.Readings[reading.TimeStamp.ToUniversalTime()] = reading.ChannelValues
                        .SelectMany(v => BitConverter.GetBytes((short)Math.Round(v.Value * 100))).ToArray();
            });
            if (access.IsSuccess() && result.IsSuccess() && _container != null)
                _container.Add(readings.Length);
            return access.IsSuccess() ? result : access;
        }

        /// <summary>Makes a container that counts the readings uploaded while it is open.</summary>
        public CloudFileUploadContainer CreateUploadContainer(int count)
        {
            return new CloudFileUploadContainer(count, c => _container = c);
        }

        public CloudResult GetDataDownloadSummary(out IEnumerable<DownloadableDataSeries> summaries)
        {
            var list = new List<DownloadableDataSeries>();
            summaries = list;
            return Mine(null, (logger, server) => list.AddRange(logger.Series.Where(s => s.Readings.Count > 0).Select(s => new DownloadableDataSeries
            {
                SerialNum = logger.Serial,
                ModelBytes = s.ModelBytes,
                ConfigBytes = s.ConfigBytes,
                OldestTimestamp = s.Readings.Keys.First(),
                NewestTimestamp = s.Readings.Keys.Last(),
                NumReadings = s.Readings.Count,
            })));
        }

        public CloudResult GetDataDownloadCount(string serialNumber, DateTime startUtc, DateTime endUtc, out int count)
        {
            int found = 0;
            var result = Mine(serialNumber, (logger, server) => found = logger.Series.Sum(s => s.Readings.Keys.Count(t => t >= startUtc && t <= endUtc)));
            count = found;
            return result;
        }

        public CloudResult GetDataDownload(string serialNumber, DateTime startUtc, DateTime endUtc, out IEnumerable<DataDownloadSeries> data)
        {
            var list = new List<DataDownloadSeries>();
            data = list;
            return Mine(serialNumber, (logger, server) =>
            {
                foreach (var series in logger.Series)
                {
                    var download = new DataDownloadSeries { ModelBytes = series.ModelBytes, ConfigBytes = series.ConfigBytes };
                    download.Readings.AddRange(series.Readings.Where(r => r.Key >= startUtc && r.Key <= endUtc)
                        .Select(r => new DataDownloadReading { Timestamp = r.Key, Data = r.Value }));
                    list.Add(download);
                }
            });
        }

        #endregion

        /// <summary>Runs an action on a logger of this account (on each of them when the serial number is null).</summary>
        private CloudResult Mine(string serialNumber, Action<CloudLogger, CloudServer> action)
        {
            if (!IsLoggedIn)
                return CloudResult.LoginRequired;
            var server = Server;
            lock (server.Sync)
            {
                var loggers = server.Loggers.Values.Where(l => l.Owner == _account && (serialNumber == null || string.Equals(l.Serial, serialNumber, StringComparison.OrdinalIgnoreCase))).ToList();
                if (serialNumber != null && loggers.Count == 0)
                    return CloudResult.LoggerNotFound;
                foreach (var logger in loggers)
                    action(logger, server);
            }
            return CloudResult.Success;
        }

        /// <summary>Takes the logger's ID, model and settings from the device.</summary>
        private static void Describe(CloudLogger logger, Device device)
        {
            logger.ID = device.ID;
            logger.ModelBytes = device.ModelInfo;
            logger.ConfigBytes = device.Configuration ?? new byte[0];
        }

        private void Set<T>(ApiProp prop, ref T field, T value)
        {
            if (Equals(field, value))
                return;
            var old = field;
            field = value;
            Raise(prop, old, value);
        }

        private void Raise(ApiProp prop, object oldValue, object newValue)
        {
            var handler = ApiPropertyChanged;
            if (handler != null)
                handler(this, new ApiPropertyChangedEventArgs(prop, oldValue, newValue));
        }
    }
}
