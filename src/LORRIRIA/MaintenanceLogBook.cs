using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace LORRIRIA
{
    /// <summary>
    /// What was done to a wireless logger, by whom and when.
    /// </summary>
    public class MaintenanceLogBookEntry
    {
        public enum Action
        {
            Stopped,
        }

        public MaintenanceLogBookEntry()
        {
        }

        public MaintenanceLogBookEntry(string serialNumber, string id, Action action, string login)
        {
            SerialNumber = serialNumber;
            ID = id;
            Done = action;
            Login = login;
            Time = DateTime.Now;
        }

        public string SerialNumber { get; set; }
        public string ID { get; set; }
        public Action Done { get; set; }
        public string Login { get; set; }
        public DateTime Time { get; set; }
    }

    /// <summary>
    /// The maintenance log book of the wireless loggers, kept in a file.
    /// </summary>
    public class MaintenanceLogBook
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<MaintenanceLogBookEntry>));
        private readonly string path;

        public MaintenanceLogBook(string path)
        {
            this.path = path;
        }

        public List<MaintenanceLogBookEntry> LogBookEntries { get; private set; }

        /// <summary>
        /// Reads the log book from its file, makes the change with the item and writes the book back.
        /// </summary>
        public void Update<T>(T item, Func<MaintenanceLogBook, Action<T>> change)
        {
            lock (Serializer)
            {
                LogBookEntries = new List<MaintenanceLogBookEntry>();
                if (File.Exists(path))
                {
                    using (var stream = File.OpenRead(path))
                        LogBookEntries = (List<MaintenanceLogBookEntry>)Serializer.Deserialize(stream);
                }
                change(this)(item);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = File.Create(path))
                    Serializer.Serialize(stream, LogBookEntries);
            }
        }
    }
}
