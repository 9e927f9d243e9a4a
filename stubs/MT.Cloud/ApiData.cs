// Stand-in for the maker's MT.Cloud client library: the data the server sends back for download.
using System;
using System.Collections.Generic;

namespace MT.Cloud.DB.API.ApiData
{
    /// <summary>
    /// What one series of a logger holds, without its readings.
    /// </summary>
    public class DownloadableDataSeries
    {
        public string SerialNum { get; internal set; }
        public byte[] ModelBytes { get; internal set; }
        public byte[] ConfigBytes { get; internal set; }
        public DateTime OldestTimestamp { get; internal set; }
        public DateTime NewestTimestamp { get; internal set; }
        public int NumReadings { get; internal set; }
    }

    public class DataDownloadReading
    {
        /// <summary>The reading's time, in UTC.</summary>
        public DateTime Timestamp { get; internal set; }
        public byte[] Data { get; internal set; }
    }
}

namespace MT.Cloud.Common
{
    /// <summary>
    /// One series of a logger with its readings, as the logger sent them.
    /// </summary>
    public class DataDownloadSeries
    {
        public byte[] ModelBytes { get; internal set; }
        public byte[] ConfigBytes { get; internal set; }
        public List<MT.Cloud.DB.API.ApiData.DataDownloadReading> Readings { get; } = new List<MT.Cloud.DB.API.ApiData.DataDownloadReading>();
    }
}
