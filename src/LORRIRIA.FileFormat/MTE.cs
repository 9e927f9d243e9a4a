using System.Collections.Generic;
using System.IO;
using System.Text;
using MTControls;

namespace LORRIRIA.FileFormat
{
    /// <summary>
    /// A text file that holds several named streams, each started by a line "#MTE:name".
    /// </summary>
    public static class MTE
    {
        private const string StreamMarker = "#MTE:";

        /// <summary>
        /// The name of the stream that takes the lines before the first named one.
        /// </summary>
        public const string HeaderStream = "00000000.CMD";

        /// <summary>
        /// Reads the named streams of a file, each positioned at its start.
        /// </summary>
        public static MTDictionary<string, MemoryStream> BuildStreams(StreamReader reader)
        {
            var texts = new List<KeyValuePair<string, StringBuilder>>();
            StringBuilder current = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith(StreamMarker))
                {
                    current = new StringBuilder();
                    texts.Add(new KeyValuePair<string, StringBuilder>(line.Substring(StreamMarker.Length), current));
                    continue;
                }
                if (current == null)
                {
                    current = new StringBuilder();
                    texts.Add(new KeyValuePair<string, StringBuilder>(HeaderStream, current));
                }
                current.AppendLine(line);
            }

            var streams = new MTDictionary<string, MemoryStream>();
            foreach (var text in texts)
                streams[text.Key] = new MemoryStream(Encoding.UTF8.GetBytes(text.Value.ToString()));
            return streams;
        }

        /// <summary>
        /// Writes the streams from the start of <paramref name="output"/>, leaving it positioned after the last.
        /// </summary>
        public static void ExportFile(IDictionary<string, MemoryStream> streams, Stream output)
        {
            if (output.CanSeek)
                output.Position = 0;
            using (var writer = new StreamWriter(output, new UTF8Encoding(false), 4096, true))
            {
                foreach (var stream in streams)
                {
                    writer.WriteLine(StreamMarker + stream.Key);
                    string text = Encoding.UTF8.GetString(stream.Value.ToArray());
                    writer.Write(text);
                    if (text.Length > 0 && !text.EndsWith("\n"))
                        writer.WriteLine();
                }
            }
        }
    }
}
