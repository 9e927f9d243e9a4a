/*
 * Keeps one shared list of wireless loggers that have dropped off their coordinator. The
 * constructor subscribes to every MiWiManager among the acquirers: a removed logger is added to
 * the list, and a logger that attaches again is taken out.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LORRIRIA.Definitions;
using VelleNix;
using VelleNix.Communications;

namespace LORRIRIA.Wireless.Classes
{
    /// <summary>
    /// The wireless loggers that were attached and are not reachable now.
    /// </summary>
    public sealed class DeviceCollection
    {
        private static readonly DeviceCollection instance = new DeviceCollection();

        private readonly ObservableCollection<Device> offlineDevices = new ObservableCollection<Device>();

        /// <summary>
        /// Only acquirers listed when the static instance is built are subscribed. Removing a
        /// logger that is not in the list just returns false and changes nothing.
        /// </summary>
        private DeviceCollection()
        {
            foreach (var coordinator in MTDevices.Acquirers.OfType<MiWiManager>())
            {
                coordinator.LoggerRemoved += device => offlineDevices.Add(device);
                coordinator.LoggerAttached += device => offlineDevices.Remove(device);
            }
        }

        public static DeviceCollection Instance
        {
            get { return instance; }
        }

        public ObservableCollection<Device> OfflineDevices
        {
            get { return offlineDevices; }
        }
    }
}
