// Stand-in for the maker's cloud service: accounts, their loggers and the loggers' reading series, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using MT.Cloud.Common.DB.ModelDefs;

namespace MT.Cloud
{
    /// <summary>
    /// A cloud server, known by its address.
    /// </summary>
    public class CloudServer
    {
        private static readonly Dictionary<string, CloudServer> Servers = new Dictionary<string, CloudServer>(StringComparer.OrdinalIgnoreCase);

        internal readonly object Sync = new object();
        internal readonly List<CloudAccount> Accounts = new List<CloudAccount>();
        internal readonly Dictionary<string, CloudLogger> Loggers = new Dictionary<string, CloudLogger>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The server at an address, made on first use.</summary>
        public static CloudServer At(string address)
        {
            lock (Servers)
            {
                CloudServer server;
                if (!Servers.TryGetValue(address ?? string.Empty, out server))
                    Servers[address ?? string.Empty] = server = new CloudServer();
                return server;
            }
        }

        /// <summary>Opens an account that may claim up to <paramref name="maxLoggers"/> loggers.</summary>
        public void AddAccount(string username, string password, uint maxLoggers)
        {
            lock (Sync)
                Accounts.Add(new CloudAccount { Username = username, Password = password, MaxLoggers = maxLoggers });
        }
    }

    internal class CloudAccount
    {
        public string Username;
        public string Password;
        public uint MaxLoggers;
        public readonly List<string> Keys = new List<string>();
    }

    internal class CloudLogger
    {
        public string Serial;
        public string ID;
        public CloudAccount Owner;
        public byte[] ModelBytes;
        public byte[] ConfigBytes;
        public LoggerStates State;
        public readonly List<CloudSeries> Series = new List<CloudSeries>();

        public CloudSeries OpenSeries
        {
            get { return Series.LastOrDefault(s => !s.Closed); }
        }
    }

    internal class CloudSeries
    {
        public byte[] ModelBytes;
        public byte[] ConfigBytes;
        public bool Closed;
        public readonly SortedList<DateTime, byte[]> Readings = new SortedList<DateTime, byte[]>();
    }
}
