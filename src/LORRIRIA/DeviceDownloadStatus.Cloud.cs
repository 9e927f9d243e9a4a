using System.Threading.Tasks;
using MT.Cloud.Common;

namespace LORRIRIA
{
    public partial class DeviceDownloadStatus
    {
        /// <summary>
        /// The cloud dataset the download came from and how many readings it held.
        /// </summary>
        public string DatasetGuid { get; set; }

        public int DatasetCount { get; set; }

        /// <summary>
        /// The upload of the downloaded readings back to the cloud.
        /// </summary>
        public Task StopTask { get; set; }

        public CloudResult Result { get; set; }

        public bool Uploaded { get; set; }
    }
}
