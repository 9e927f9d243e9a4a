// Stand-in for the maker's VelleNix device SDK: the interfaces (USB, serial, wireless) loggers attach through.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VelleNix.Communications
{
    public delegate void LoggerEventHandler(Device device);

    public delegate void InterfaceEventHandler(DeviceProviderBase provider);

    [Flags]
    public enum SearchInterfaces
    {
        None = 0,
        USB = 1,
        Serial = 2,
        UsbInterface = 4,
        SerialInterface = 8,
        All = USB | Serial | UsbInterface | SerialInterface,
    }

    /// <summary>
    /// A link to a stream of bytes (a USB or serial port).
    /// </summary>
    public class CommStream
    {
        public CommStream(string name, string hardwareName)
        {
            Name = name;
            HardwareName = hardwareName;
        }

        public string Name { get; private set; }
        public string HardwareName { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public interface ICOMStreamProvider
    {
        CommStream Stream { get; }
    }

    /// <summary>
    /// An interface that finds loggers and tells when one attaches or goes away.
    /// </summary>
    public abstract class DeviceProviderBase : ICOMStreamProvider
    {
        private readonly ObservableCollection<Device> attached = new ObservableCollection<Device>();
        private bool enabled = true;

        protected DeviceProviderBase(string name, string hardwareName, SearchInterfaces kind)
        {
            Name = name;
            HardwareName = hardwareName;
            Kind = kind;
            Stream = new CommStream(name, hardwareName);
        }

        public event LoggerEventHandler LoggerAttached;
        public event LoggerEventHandler LoggerRemoved;

        public string Name { get; private set; }
        public string HardwareName { get; private set; }

        /// <summary>The stream the interface talks through.</summary>
        public CommStream Stream { get; protected set; }

        /// <summary>The search interface this provider belongs to.</summary>
        public SearchInterfaces Kind { get; private set; }

        public ObservableCollection<Device> AttachedDevices
        {
            get { return attached; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                if (!value)
                    foreach (var device in attached.ToList())
                        Detach(device);
            }
        }

        /// <summary>The loggers attached now (all of them when filter is null, else those whose serial number is in it).</summary>
        public virtual IEnumerable<Device> Acquire(IEnumerable<string> serialNumbers)
        {
            return attached.Where(d => serialNumbers == null || serialNumbers.Contains(d.SerialNumber)).ToList();
        }

        protected void Attach(Device device)
        {
            if (!enabled || attached.Contains(device))
                return;
            device.Provider = this;
            attached.Add(device);
            var handler = LoggerAttached;
            if (handler != null)
                handler(device);
        }

        protected void Detach(Device device)
        {
            if (!attached.Remove(device))
                return;
            device.Provider = null;
            var handler = LoggerRemoved;
            if (handler != null)
                handler(device); // finds a logger it read in real time still reading: contact was lost
            if (!(device is MiWiDevice)) // a wireless logger goes on reading in real time off the network
                device.StopRealtime();
        }

        /// <summary>Looks for loggers on the interface and attaches them.</summary>
        public abstract void Search();

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Finds the interfaces and starts and stops their search for loggers.
    /// </summary>
    public static class CommManager
    {
        private static readonly List<DeviceProviderBase> Found = new List<DeviceProviderBase>();
        private static readonly List<DeviceProviderBase> Known = new List<DeviceProviderBase>();

        static CommManager()
        {
            EnabledInterfaces = SearchInterfaces.All;
        }

        public static event InterfaceEventHandler InterfaceAttached;
        public static event InterfaceEventHandler InterfaceRemoved;
        public static event Action<Exception, object> ExceptionThrown;

        public static SearchInterfaces EnabledInterfaces { get; set; }

        internal static DeviceProviderBase[] FoundProviders
        {
            get { return Found.ToArray(); }
        }

        /// <summary>Makes an interface known to the search.</summary>
        public static void Register(DeviceProviderBase provider)
        {
            lock (Known)
                if (!Known.Contains(provider))
                    Known.Add(provider);
        }

        /// <summary>Attaches each known interface of an enabled kind and searches it for loggers.</summary>
        public static void StartCOMSearch()
        {
            DeviceProviderBase[] providers;
            lock (Known)
                providers = Known.Where(p => (p.Kind & EnabledInterfaces) != 0 && !Found.Contains(p)).ToArray();
            foreach (var provider in providers)
            {
                Found.Add(provider);
                provider.Enabled = true; // an interface found again after a reset comes back switched on
                var handler = InterfaceAttached;
                if (handler != null)
                    handler(provider);
                try
                {
                    provider.Search();
                }
                catch (Exception ex)
                {
                    var thrown = ExceptionThrown;
                    if (thrown == null)
                        throw;
                    thrown(ex, provider);
                }
            }
        }

        public static void StopCOMSearch()
        {
            foreach (var provider in Found.ToArray())
            {
                Found.Remove(provider);
                var handler = InterfaceRemoved;
                if (handler != null)
                    handler(provider);
            }
        }

        /// <summary>Lets go of every interface; the next search finds them again.</summary>
        public static void Reset()
        {
            StopCOMSearch();
        }
    }
}
