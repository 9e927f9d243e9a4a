using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;

namespace LORRIRIA.Security.Legacy
{
    /// <summary>
    /// Reads the files of the earlier secure version: its audit trails (.AUD) and reports (.SDF).
    /// Both are tables: a column count (Int32), then rows of fields, each an Int32 length and its bytes.
    /// </summary>
    public static class LegacyFileParser
    {
        /// <summary>The extensions of legacy files, in upper case.</summary>
        public static readonly string[] SupportedExtensions = { ".AUD", ".SDF" };

        /// <summary>
        /// An audit trail: rows of time (OLE date), user and entry (Unicode).
        /// </summary>
        public static DataTable OpenAuditTrail(string file)
        {
            var table = new DataTable(Path.GetFileNameWithoutExtension(file));
            table.Columns.Add(Properties.Resources.Time, typeof(DateTime));
            table.Columns.Add(Properties.SecurityRes.User, typeof(string));
            table.Columns.Add(Properties.Resources.Description, typeof(string));
            foreach (byte[][] row in ReadRows(file))
                table.Rows.Add(row[0].OADateToDateTime(), row[1].ToUnicodeString(), row[2].ToUnicodeString());
            return table;
        }

        /// <summary>
        /// A report: a first row with its title, then a row per reading: channel name, unit code, time (OLE date) and value (double).
        /// </summary>
        public static MTReport OpenSdf(string file)
        {
            List<byte[][]> rows = ReadRows(file).ToList();
            if (rows.Count == 0)
                throw new FileFormatException(new Uri(file), Properties.ExceptionsRes.UnrecognizedFileFormat);
            var device = new Device();
            device.SetName(Path.GetFileNameWithoutExtension(file));
            device.SerialNumber = device.Name; // what its channels are headed by, as a file read by the device stand-in is
            var readings = rows.Skip(1).Select(r => new { Channel = r[0].ToUnicodeString(), Unit = r[1].ToUnit() ?? None.Instance, Time = r[2].OADateToDateTime(), Value = BitConverter.ToDouble(r[3], 0) }).ToList();
            foreach (var channel in readings.GroupBy(r => r.Channel))
                device.Channels.Add(new ChannelAnalog(channel.Key, channel.First().Unit));
            var times = readings.Select(r => r.Time).Distinct().OrderBy(t => t).ToList();
            if (times.Count > 1)
                device.ReadingRate = new Device.ReadingRateInfo((times[1].ToUniversalTime() - times[0].ToUniversalTime()).TotalSeconds); // the file holds no rate: its readings' spacing is it
            var dataset = new Dataset(device, device.ReadingRate, readings.GroupBy(r => r.Time).OrderBy(g => g.Key)
                .Select(g => new Device.ReadingValue(g.Key, device.Channels.Select(c => g.Where(r => r.Channel == c.Name).Select(r => r.Value).DefaultIfEmpty(double.NaN).First()).ToArray()))
                .ToList(), false);
            return MTGraph.FromLegacyFile(dataset, rows[0][0].ToUnicodeString());
        }

        private static IEnumerable<byte[][]> ReadRows(string file)
        {
            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                int columns = reader.ReadInt32();
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    var row = new byte[columns][];
                    for (int i = 0; i < columns; i++)
                        row[i] = reader.ReadBytes(reader.ReadInt32());
                    yield return row;
                }
            }
        }
    }
}
