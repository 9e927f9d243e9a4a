using System.Collections.Generic;
using System.Linq;
using MT.Cloud.Common;
using MT.Cloud.DB.API;
using MTControls;
using LORRIRIA.Properties;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Shows the progress of adding loggers to (or removing them from) the cloud account, then what failed.
    /// </summary>
    public class UploadLoggersDialog : ProgressDialog
    {
        private readonly string _usage;

        public UploadLoggersDialog() : base(string.Empty, false)
        {
            IsIndeterminate = true;
        }

        public UploadLoggersDialog(int currentDeviceCount, uint maxDeviceCount) : this()
        {
            _usage = string.Format(CloudRes.LoggerUsageFormat, currentDeviceCount, maxDeviceCount);
        }

        public void BeginUpload()
        {
            Report(_usage ?? string.Empty);
        }

        public void UploadCompleted(List<DeviceCloudResult> results)
        {
            IsIndeterminate = false;
            Report(string.Join("\n", results.Where(r => !r.CloudResult.IsSuccess())
                .Select(r => string.Format(CloudRes.UnableToEnableCloudFormat, r.Device.DisplayName).AddCloudResultCode(r.CloudResult))));
        }
    }

    /// <summary>
    /// The result of uploading a downloaded dataset to the cloud.
    /// </summary>
    public class UploadResult
    {
    }
}
