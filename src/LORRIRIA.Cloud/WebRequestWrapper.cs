using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MT.Cloud.Common;
using MT.Cloud.DB.API.ApiData;
using VelleNix;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Reads loggers from the cloud server as devices holding the readings the server keeps for them.
    /// </summary>
    public class WebRequestWrapper
    {
        /// <summary>
        /// The loggers with these serial numbers, set up as their newest series on the server, with the readings
        /// of all their series (or of the newest only); with <paramref name="claimedOnly"/>, only the account's claimed loggers.
        /// </summary>
        public Task<List<Device>> GetLoggersAsync(bool claimedOnly, bool latestSeriesOnly, string[] serialNumbers)
        {
            return Task.Factory.StartNew(() =>
            {
                IEnumerable<DownloadableDataSeries> summaries;
                CloudResult result = CloudManager.Manager.GetDataDownloadSummary(out summaries);
                if (!result.IsSuccess())
                    throw new InvalidOperationException(result.ToString());
                string[] claimed = CloudManager.Manager.LoggersClaimedByMyAccount;
                var devices = new List<Device>();
                foreach (string serial in serialNumbers.Where(s => !claimedOnly || claimed.Contains(s)))
                {
                    DownloadableDataSeries newest = summaries.Where(s => s.SerialNum == serial).OrderBy(s => s.NewestTimestamp).LastOrDefault();
                    IEnumerable<DataDownloadSeries> data;
                    if (newest == null || !CloudManager.Manager.GetDataDownload(serial, DateTime.MinValue, DateTime.MaxValue, out data).IsSuccess())
                        continue;
                    Device device = Device.CreateVirtualDevice(newest.ModelBytes, newest.ConfigBytes);
                    device.SerialNumber = serial;
                    device.Load(data.Skip(latestSeriesOnly ? data.Count() - 1 : 0).SelectMany(s => s.Readings).Select(r =>
                    {
                        Device.ReadingValue value = device.TranslateRealTimeReading(r.Data);
                        value.TimeStamp = r.Timestamp.ToLocalTime();
                        return value;
                    }));
                    devices.Add(device);
                }
                return devices;
            });
        }
    }
}
