// Stand-in for the maker's WCFInterop contract library: the service that other programs ask for real-time readings.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using VelleNix;
using VelleNix.Units;

namespace WCFInterop
{
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface IMT4RealTimeNotifierService
    {
        [OperationContract]
        [FaultContract(typeof(UnauthorizedAccessException))]
        void Authenticate(string username, string password);

        [OperationContract]
        [FaultContract(typeof(UnauthorizedAccessException))]
        [FaultContract(typeof(DeviceNotFoundException))]
        [FaultContract(typeof(DeviceOfflineException))]
        [FaultContract(typeof(CommunicationLostException))]
        [FaultContract(typeof(RealTimeNotAvailableException))]
        RealTimeData RequestLatestReading(string serial);

        [OperationContract]
        [FaultContract(typeof(UnauthorizedAccessException))]
        IList<string> GetConnectedSerialNumbers();
    }

    /// <summary>
    /// The latest real-time reading of a logger.
    /// </summary>
    [DataContract]
    public class RealTimeData
    {
        public RealTimeData(DateTime timeStamp, string serialNumber, List<RealTimeChannelData> channels)
        {
            TimeStamp = timeStamp;
            SerialNumber = serialNumber;
            Channels = channels;
        }

        [DataMember]
        public DateTime TimeStamp { get; private set; }

        [DataMember]
        public string SerialNumber { get; private set; }

        [DataMember]
        public List<RealTimeChannelData> Channels { get; private set; }
    }

    /// <summary>
    /// One channel's value of a real-time reading, in the channel's display unit.
    /// </summary>
    [DataContract]
    public class RealTimeChannelData
    {
        public RealTimeChannelData(double value, Device.ReadingStatus status, Unit unit)
        {
            Value = value;
            Status = status.ToString();
            Unit = unit.Label;
        }

        [DataMember]
        public double Value { get; private set; }

        [DataMember]
        public string Status { get; private set; }

        [DataMember]
        public string Unit { get; private set; }
    }
}
