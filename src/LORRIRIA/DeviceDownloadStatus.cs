using System;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// Where one download of a batch stands: the device it comes from, the dataset once there is one, and how it ended.
    /// </summary>
    public partial class DeviceDownloadStatus
    {
        public DeviceDownloadStatus()
        {
        }

        public DeviceDownloadStatus(Device device)
        {
            Device = device;
        }

        public DeviceDownloadStatus(Dataset dataset)
            : this(dataset.Device)
        {
            Dataset = dataset;
        }

        public Device Device { get; private set; }

        public Dataset Dataset { get; set; }

        public bool IsComplete { get; set; }

        public Exception Error { get; set; }
    }
}
