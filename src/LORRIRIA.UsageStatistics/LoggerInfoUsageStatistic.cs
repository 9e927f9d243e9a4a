using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using VelleNix;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// What was done with the loggers of one model.
    /// </summary>
    public class LoggerInfoUsageStatistic
    {
        public LoggerInfoUsageStatistic()
        {
            ReadingCount = new ChannelInfoUsageStatistic();
            ChannelStats = new List<ChannelInfoUsageStatistic>();
            StartTypes = new ItemVoter();
            ReadingRates = new ItemVoter();
        }

        [XmlAttribute("Model")]
        public int Model { get; set; }

        [XmlAttribute("ConnectionCount")]
        public int ConnectionCount { get; set; }

        [XmlAttribute("StopCount")]
        public int StopCount { get; set; }

        [XmlAttribute("ResetCount")]
        public int ResetCount { get; set; }

        [XmlAttribute("DownloadCount")]
        public int DownloadCount { get; set; }

        [XmlAttribute("TotalRealtimePoints")]
        public long TotalRealtimePoints { get; set; }

        /// <summary>The number of readings per download.</summary>
        public ChannelInfoUsageStatistic ReadingCount { get; set; }

        public List<ChannelInfoUsageStatistic> ChannelStats { get; set; }

        /// <summary>How often each kind of start was used.</summary>
        public ItemVoter StartTypes { get; set; }

        /// <summary>How often each reading rate was started with, in seconds.</summary>
        public ItemVoter ReadingRates { get; set; }

        public void UpdateInfoStart(Device sender, UsageStatistics.StartType type)
        {
            StartTypes.AddOrUpdate(type.ToString());
            if (sender.ReadingRate != null)
                ReadingRates.AddOrUpdate(sender.ReadingRate.Seconds.ToString(CultureInfo.InvariantCulture));
        }
    }
}
