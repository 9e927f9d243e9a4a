using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// A logger's readings as comma-separated text: a header line (date and time, then each enabled channel
    /// with its display unit), then one line per reading with the values in display units, rounded to the unit's digits.
    /// </summary>
    public class CSV
    {
        /// <summary>The format of the date and time column.</summary>
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public CSV(Dataset dataset)
        {
            Device = dataset.Device;
            Readings = dataset.Readings.ToList();
            IsRealTime = dataset.IsRealTime;
        }

        public Device Device { get; private set; }
        public IList<Device.ReadingValue> Readings { get; private set; }
        public bool IsRealTime { get; private set; }

        public void Save(string fileName)
        {
            var channels = Enumerable.Range(0, Device.Channels.Count).Where(i => Device.Channels[i].Enabled).ToList();
            using (var writer = new StreamWriter(fileName))
            {
                writer.WriteLine(string.Join(",", new[] { Properties.Resources.DateAndTime }
                    .Concat(channels.Select(i => Quote(Device.Channels[i].Name + " (" + Device.Channels[i].DisplayUnit.Label + ")")))));
                foreach (var reading in Readings)
                {
                    writer.WriteLine(string.Join(",", new[] { reading.TimeStamp.ToString(TimeFormat, CultureInfo.InvariantCulture) }
                        .Concat(channels.Select(i => Math.Round(Device.Channels[i].ConvertToDisplayUnit(reading.ChannelValues[i].Value), Device.Channels[i].DisplayUnit.RoundDigits).ToString(CultureInfo.InvariantCulture)))));
                }
            }
        }

        private static string Quote(string text)
        {
            return text.IndexOfAny(new[] { ',', '"' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
