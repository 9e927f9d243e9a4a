// Stand-in for the maker's VelleNix device SDK: the arguments of the device events.
using System;
using System.Collections.Generic;

namespace VelleNix.Helpers
{
    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(Device.DeviceStatus oldStatus, Device.DeviceStatus newStatus)
        {
            OldStatus = oldStatus;
            NewStatus = newStatus;
        }

        public Device.DeviceStatus OldStatus { get; private set; }
        public Device.DeviceStatus NewStatus { get; private set; }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadCompletedEventArgs(Dataset result, Exception error)
        {
            Result = result;
            Error = error;
        }

        public Dataset Result { get; private set; }
        public Exception Error { get; private set; }
    }

    public class RealTimeReadingsRetrievedEventArgs : EventArgs
    {
        public RealTimeReadingsRetrievedEventArgs(IList<Device.ReadingValue> readings)
        {
            Readings = readings;
        }

        public IList<Device.ReadingValue> Readings { get; private set; }
    }

    public class AnnotationChangedEventArgs : EventArgs
    {
        public AnnotationChangedEventArgs(int channelIndex)
        {
            ChannelIndex = channelIndex;
        }

        public int ChannelIndex { get; private set; }
    }
}
