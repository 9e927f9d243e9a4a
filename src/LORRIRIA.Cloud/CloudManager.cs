using System.Linq;
using MT.Cloud.Common;
using MT.Cloud.DB.API;
using VelleNix;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// The program's session with the cloud server, configured from the preferences.
    /// </summary>
    public static class CloudManager
    {
        private static readonly MT4Api manager = new MT4Api();

        public static MT4Api Manager
        {
            get { return manager; }
        }

        /// <summary>
        /// Points the session at the custom server of the preferences, or at the default server.
        /// </summary>
        public static void UpdateServerConfig()
        {
            CloudConfiguration config = Preferences.CloudConfiguration;
            Manager.ServerAddress = config.UseCustomServer ? config.CustomServerAndPort : string.Empty;
        }

        /// <summary>
        /// Forgets the stored login key, and the user name too when asked.
        /// </summary>
        public static void ClearConfiguration(bool clearUsername)
        {
            CloudConfiguration config = Preferences.CloudConfiguration;
            config.Key = string.Empty;
            if (clearUsername)
                config.Username = string.Empty;
            Preferences.CloudConfiguration = config;
        }

        /// <summary>
        /// Uploads a dataset's readings as a new series of the device.
        /// </summary>
        public static DeviceCloudResult UploadToCloud(this Dataset dataset, Device device)
        {
            var result = new DeviceCloudResult(device, Manager.StartLoggerSeries(device));
            if (result.CloudResult.IsSuccess())
                result.CloudResult = Manager.AddLoggerReadings(device, dataset.Readings.ToArray());
            if (result.CloudResult.IsSuccess())
            {
                result.UploadedDatapointCount = dataset.Readings.Count;
                result.CloudResult = Manager.EndLoggerSeries(device);
            }
            return result;
        }
    }
}
