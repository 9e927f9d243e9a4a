using System.Collections.Generic;
using System.Linq;
using VelleNix;
using VelleNix.Communications;

namespace LORRIRIA.Definitions
{
    /// <summary>
    /// The device acquirers of the program and the devices loaded from files.
    /// </summary>
    public static class MTDevices
    {
        private static readonly List<DeviceProviderBase> acquirers = new List<DeviceProviderBase>
        {
            new SimulatedProvider(new SimulatedLogger("S1000001", "Simulated Logger 1", 60), new SimulatedLogger("S1000002", "Simulated Logger 2", 300),
                new SimulatedDisplayLogger("S2000001", "Simulated Display", 60), new SimulatedPressureLogger("S3000001", "Simulated Pressure", 60),
                new SimulatedCO2Logger("S4000001", "Simulated CO2", 60), new SimulatedPassivationLogger("S5000001", "Simulated Battery", 300),
                new SimulatedShockLogger("S6000001", "Simulated Shock", 60)),
            WirelessNetwork(),
        };

        private static readonly List<Device> loadedDevices = new List<Device>();

        static MTDevices()
        {
            foreach (var acquirer in acquirers)
            {
                CommManager.Register(acquirer);
            }
        }

        /// <summary>
        /// The wireless coordinator, with a simulated wireless logger on its network.
        /// </summary>
        private static MiWiManager WirelessNetwork()
        {
            var coordinator = new MiWiManager();
            coordinator.Join(new SimulatedWirelessLogger("W1000001", "Simulated Wireless 1", 60, 0x0101, 200));
            return coordinator;
        }

        /// <summary>
        /// The interfaces devices are acquired through.
        /// </summary>
        public static IEnumerable<DeviceProviderBase> Acquirers
        {
            get { return acquirers; }
        }

        /// <summary>
        /// The devices last loaded from files.
        /// </summary>
        public static IEnumerable<Device> LoadedDevices
        {
            get { return loadedDevices; }
        }

        /// <summary>
        /// Loads a device from each file; keeps the devices loaded before when append is set.
        /// </summary>
        public static void LoadDevices(string[] files, bool append)
        {
            if (!append)
            {
                loadedDevices.Clear();
            }
            loadedDevices.AddRange(files.Select(f => new Device(f)));
        }
    }
}
