using System;
using System.IO;
using System.Linq;
using System.Text;
using LORRIRIA.FileFormat;
using MTControls;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    public class ExportTests
    {
        internal static Dataset BuildDataset()
        {
            var device = Device.CreateVirtualDevice(Device.DeviceModel.MicroTemp);
            device.Channels.Add(new ChannelAnalog("Probe", TemperatureC.Instance) { DisplayUnit = TemperatureF.Instance });
            device.Channels.Add(new ChannelAnalog("Spare", TemperatureC.Instance) { Enabled = false });
            var start = new DateTime(2024, 3, 1, 8, 0, 0);
            var readings = new[] { 0.0, 100.0, 37.5 }
                .Select((v, i) => new Device.ReadingValue(start.AddMinutes(i), v, -1)).ToList();
            return new Dataset(device, new Device.ReadingRateInfo(60), readings, false);
        }

        [Fact]
        public void CsvExportWritesEnabledChannelsInDisplayUnits()
        {
            string file = Path.GetTempFileName();
            try
            {
                new CSV(BuildDataset()).Save(file);
                var cells = File.ReadAllLines(file).Select(l => l.Split(',')).ToArray();

                Assert.Equal(new[] { Properties.Resources.DateAndTime, "Probe (" + TemperatureF.Instance.Label + ")" }, cells[0]);
                Assert.Equal(4, cells.Length);
                Assert.Equal(new[] { "2024-03-01 08:00:00", "32" }, cells[1]);
                Assert.Equal(new[] { "2024-03-01 08:01:00", "212" }, cells[2]);
                Assert.Equal(new[] { "2024-03-01 08:02:00", "99.5" }, cells[3]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void NamedStreamsRoundTripAndLeadingLinesGoToTheHeaderStream()
        {
            var streams = new MTDictionary<string, MemoryStream>
            {
                { "FSTAT.CMD", new MemoryStream(Encoding.UTF8.GetBytes("a,b\n1,2")) },
                { "HISTORY.CMD", new MemoryStream(Encoding.UTF8.GetBytes("x\n")) }
            };
            var file = new MemoryStream(Encoding.UTF8.GetBytes(new string('z', 200)));
            MTE.ExportFile(streams, file);
            file.SetLength(file.Position);

            file.Position = 0;
            var read = MTE.BuildStreams(new StreamReader(file));
            Assert.Equal(new[] { "FSTAT.CMD", "HISTORY.CMD" }, read.Keys);
            Assert.Equal("a,b\r\n1,2\r\n".Replace("\r\n", Environment.NewLine), Encoding.UTF8.GetString(read["FSTAT.CMD"].ToArray()));

            var plain = MTE.BuildStreams(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes("t,v\n1,2\n"))));
            Assert.Equal(MTE.HeaderStream, plain.Keys.Single());
        }
    }
}
