/*
 * Tests the MTE export format. Named streams are written with ExportFile and parsed back with
 * BuildStreams, and a file holding no stream names comes back as a single stream under
 * HeaderStream.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LORRIRIA.FileFormat;
using MTControls;
using Xunit;

namespace LORRIRIA.Tests
{
    public class ExportTests
    {
        [Fact]
        public void NamedStreamsRoundTripAndLeadingLinesGoToTheHeaderStream()
        {
            var streams = new MTDictionary<string, MemoryStream>
            {
                { "FSTAT.CMD", new MemoryStream(Encoding.UTF8.GetBytes("a,b\n1,2")) },
                { "HISTORY.CMD", new MemoryStream(Encoding.UTF8.GetBytes("x\n")) }
            };
            // The 200 filler bytes are longer than what ExportFile writes; SetLength(Position)
            // cuts the leftover filler off so BuildStreams doesn't read it.
            var file = new MemoryStream(Encoding.UTF8.GetBytes(new string('z', 200)));
            MTE.ExportFile(streams, file);
            file.SetLength(file.Position);

            file.Position = 0;
            var read = MTE.BuildStreams(new StreamReader(file));
            Assert.Equal(new[] { "FSTAT.CMD", "HISTORY.CMD" }, read.Keys);
            // Lines come back ending in Environment.NewLine, and a content without a final line
            // break gets one.
            Assert.Equal("a,b\r\n1,2\r\n".Replace("\r\n", Environment.NewLine), Encoding.UTF8.GetString(read["FSTAT.CMD"].ToArray()));

            // Plain CSV with no stream names lands whole in the header stream.
            var plain = MTE.BuildStreams(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes("t,v\n1,2\n"))));
            Assert.Equal(MTE.HeaderStream, plain.Keys.Single());
        }
    }
}
