// Stand-in for the maker's VelleNix device SDK: the errors a device operation raises.
using System;

namespace VelleNix
{
    [Serializable]
    public class DeviceException : Exception
    {
        public DeviceException(string message)
            : base(message)
        {
        }
    }

    [Serializable] public class DeviceNotFoundException : DeviceException { public DeviceNotFoundException(string message) : base(message) { } }
    [Serializable] public class DeviceOfflineException : DeviceException { public DeviceOfflineException() : base(null) { } public DeviceOfflineException(string message) : base(message) { } }
    [Serializable] public class DeviceDisconnectedException : DeviceException { public DeviceDisconnectedException(string message) : base(message) { } }
    [Serializable] public class CommunicationLostException : DeviceException { public CommunicationLostException() : base(null) { } public CommunicationLostException(string message) : base(message) { } }
    [Serializable] public class RealTimeNotAvailableException : DeviceException { public RealTimeNotAvailableException() : base(null) { } public RealTimeNotAvailableException(string message) : base(message) { } }
    [Serializable] public class DeviceRevisionNotSupportedException : DeviceNotSupportedException { public DeviceRevisionNotSupportedException(string message, ModelInformation.ModelData model) : base(message, model) { } }

    /// <summary>
    /// A logger of a model (or revision) the SDK does not know attached.
    /// </summary>
    [Serializable]
    public class DeviceNotSupportedException : DeviceException
    {
        public DeviceNotSupportedException(string message, ModelInformation.ModelData model)
            : base(message)
        {
            ModelInformation = model;
        }

        public ModelInformation.ModelData ModelInformation { get; private set; }
    }
    [Serializable] public class ChannelsInUseException : DeviceException { public ChannelsInUseException(string message) : base(message) { } }
}

namespace VelleNix
{
    /// <summary>A real-time dataset reached its end; its real time may be restarted.</summary>
    [Serializable] public class EndOfDataset : DeviceException { public EndOfDataset(string message) : base(message) { } }

    /// <summary>How a download of a real-time dataset ended: the dataset and the error or end that stopped it.</summary>
    public class DownloadEventArgs : EventArgs
    {
        public DownloadEventArgs(Dataset dataset, Exception downloadArgs)
        {
            Dataset = dataset;
            DownloadArgs = downloadArgs;
        }

        public Dataset Dataset { get; private set; }
        public Exception DownloadArgs { get; private set; }
    }
}
