// Stand-in for the maker's MT.Cloud client library: what the client tells the server about its loggers.
using System;
using System.Collections.Generic;
using MT.Cloud.Common;
using MT.Cloud.Common.DB.ModelDefs;
using VelleNix;

namespace MT.Cloud.DB.API
{
    public class QueriedLogger
    {
        public QueriedLogger(string serialNumber, string deviceID)
        {
            SerialNumber = serialNumber;
            DeviceID = deviceID;
            LoggerState = LoggerStates.Inactive;
        }

        public string SerialNumber { get; private set; }
        public string DeviceID { get; private set; }
        public LoggerStates LoggerState { get; set; }
        public int BatteryLifePercentage { get; set; }
        public byte RSSI { get; set; }
    }

    public class QueryLoggerStatesEventArgs : EventArgs
    {
        public QueryLoggerStatesEventArgs(IList<QueriedLogger> loggers)
        {
            QueriedLoggers = loggers;
        }

        public IList<QueriedLogger> QueriedLoggers { get; private set; }
    }

}

namespace MT.Cloud.Common
{
    public class DeviceCloudResult
    {
        public DeviceCloudResult(Device device, CloudResult result)
        {
            Device = device;
            CloudResult = result;
        }

        public Device Device { get; private set; }
        public CloudResult CloudResult { get; set; }
        public int UploadedDatapointCount { get; set; }
        public bool IsAdditionalUpload { get; set; }
    }

    public class LocalDeviceInformation
    {
        public LocalDeviceInformation(bool claimedOnCloud, bool isActiveForMyAccount, bool isArmed)
        {
            ClaimedOnCloud = claimedOnCloud;
            IsActiveForMyAccount = isActiveForMyAccount;
            IsArmed = isArmed;
        }

        public bool ClaimedOnCloud { get; private set; }
        public bool IsActiveForMyAccount { get; private set; }
        public bool IsArmed { get; private set; }
    }

    /// <summary>
    /// Counts the readings uploaded between <see cref="BeginUpload"/> and the disposal of what it returns.
    /// </summary>
    public sealed class CloudFileUploadContainer : IDisposable
    {
        private readonly Action<CloudFileUploadContainer> _activate;
        private int _uploaded;

        internal CloudFileUploadContainer(int count, Action<CloudFileUploadContainer> activate)
        {
            Count = count;
            _activate = activate;
        }

        public int Count { get; private set; }

        public bool Completed
        {
            get { return _uploaded >= Count; }
        }

        public IDisposable BeginUpload()
        {
            _activate(this);
            return new Scope(() => _activate(null));
        }

        internal void Add(int readings)
        {
            _uploaded += readings;
        }

        public void Dispose()
        {
        }

        private sealed class Scope : IDisposable
        {
            private Action _end;

            public Scope(Action end)
            {
                _end = end;
            }

            public void Dispose()
            {
                if (_end != null)
                    _end();
                _end = null;
            }
        }
    }
}
