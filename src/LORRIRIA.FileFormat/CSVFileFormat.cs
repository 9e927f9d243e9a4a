using System.IO;

namespace LORRIRIA.FileFormat
{
    /// <summary>
    /// The header line of a comma-separated file.
    /// </summary>
    public sealed class CSVFileFormat
    {
        /// <summary>
        /// The columns of a memory dump: one line per device as the device writes it.
        /// </summary>
        public static readonly CSVFileFormat MemoryDumpCSVHeader =
            new CSVFileFormat("Serial Number", "Device ID", "Model", "Status", "Start Date", "Reading Interval (s)", "Readings");

        private readonly string[] _columns;

        public CSVFileFormat(params string[] columns)
        {
            _columns = columns;
        }

        /// <summary>
        /// Starts the file with the header line, replacing what it held.
        /// </summary>
        public void Save(string fileName)
        {
            File.WriteAllText(fileName, string.Join(",", _columns) + System.Environment.NewLine);
        }
    }
}
