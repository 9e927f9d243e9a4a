// Stand-in for the maker's VelleNix device SDK: downloads of a span of a logger's memory, as remote loggers are read.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VelleNix.Channels;
using VelleNix.Communications;
using VelleNix.Definitions;

namespace VelleNix
{
    public partial class Device
    {
        /// <summary>When a logger's readings begin and end, and its clock.</summary>
        public class DetailedIdentification
        {
            public DateTime StartTime { get; internal set; }
            public DateTime LastSampleTime { get; internal set; }
            public DateTime TimeShift { get; internal set; }
        }

        public DetailedIdentification GetDetailedIdentification()
        {
            List<ReadingValue> readings;
            lock (sync)
                readings = Logged().ToList();
            return new DetailedIdentification
            {
                StartTime = readings.Count > 0 ? readings[0].TimeStamp : DateTime.MinValue,
                LastSampleTime = readings.Count > 0 ? readings[readings.Count - 1].TimeStamp : DateTime.MinValue,
                TimeShift = DateTime.Now,
            };
        }

        /// <summary>Puts readings read elsewhere (a server) in the logger's memory.</summary>
        public void Load(IEnumerable<ReadingValue> readings)
        {
            lock (sync)
                memory = readings.OrderBy(r => r.TimeStamp).ToList();
        }

        /// <summary>Downloads the readings from <see cref="StartTime"/> to <see cref="StopTime"/>, reporting the share read.</summary>
        public Dataset Download(ProgressChangedEventHandler event_handler)
        {
            List<ReadingValue> readings;
            lock (sync)
                readings = Logged().Where(r => r.TimeStamp >= StartTime && r.TimeStamp <= StopTime).ToList();
            if (event_handler != null)
                event_handler(this, new ProgressChangedEventArgs(100, readings.Count));
            return new Dataset(this, ReadingRate, readings, false);
        }

        /// <summary>The last downloaded dataset, with the readings of the given channels.</summary>
        public Dataset GetDataset(IEnumerable<Channel> channels)
        {
            if (LastDownload == null)
                throw new InvalidOperationException("Nothing was downloaded from " + DisplayName + ".");
            var indexes = channels.Select(c => Channels.IndexOf(c)).Where(i => i >= 0).ToArray();
            var readings = LastDownload.Readings.Select(r => new ReadingValue(r.TimeStamp, indexes.Select(i => r.ChannelValues[i]).ToArray()));
            return new Dataset(this, LastDownload.ReadingRate, readings.ToList(), LastDownload.IsRealTime);
        }
    }

    /// <summary>
    /// Checks of the hardware of loggers on the attached interfaces.
    /// </summary>
    public static class Testing
    {
        /// <summary>Sounds the locator of each Board W logger found, a second long.</summary>
        public static void TestBoardWChannels()
        {
            foreach (var board in CommManager.FoundProviders.SelectMany(p => p.AttachedDevices).OfType<BoardWMiWiDevice>().ToList())
                board.Beep(1);
        }
    }
}
