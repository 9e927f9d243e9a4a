// Stand-in for the maker's VelleNix device SDK: the wireless (MiWi) coordinator.
using System;
using System.Linq;

namespace VelleNix.Communications
{
    /// <summary>
    /// A wireless network address.
    /// </summary>
    [Serializable]
    public class MiWiAddress
    {
        public MiWiAddress(ushort panId, ushort shortAddress, ulong longAddress)
        {
            PANID = panId;
            ShortAddress = shortAddress;
            LongAddress = longAddress;
        }

        public ushort PANID { get; private set; }
        public ushort ShortAddress { get; private set; }
        public ulong LongAddress { get; private set; }

        public string ToLongString()
        {
            return LongAddress.ToString("X16");
        }
    }

    /// <summary>
    /// The wireless coordinator: wireless loggers attach through it when they announce themselves.
    /// No radio is present here, so it attaches the wireless loggers handed to it.
    /// </summary>
    public class MiWiManager : DeviceProviderBase, ICOMStreamProvider, IDisposable
    {
        public MiWiManager()
            : base("Wireless", "VelleNix MiWi Stream", SearchInterfaces.USB | SearchInterfaces.UsbInterface)
        {
            Stream = new RFC1000Stream("MiWi", HardwareName);
            MyAddress = new MiWiAddress(0x1234, 0x0000, 0x0004A30000000001);
            MyRevision = new ModelInformation.ModelRevision(1, 0);
        }

        public MiWiAddress MyAddress { get; private set; }
        public ModelInformation.ModelRevision MyRevision { get; private set; }

        /// <summary>Adds a wireless logger to the network; it attaches at the next announcement.</summary>
        public void Join(MiWiDevice device)
        {
            device.Coordinator = this;
            pending.Add(device);
        }

        private readonly System.Collections.Generic.List<MiWiDevice> pending = new System.Collections.Generic.List<MiWiDevice>();

        /// <summary>Asks the loggers on the network to announce themselves.</summary>
        public void AnnounceMe()
        {
            foreach (var device in pending.ToList())
                Attach(device);
        }

        public override void Search()
        {
            AnnounceMe();
        }

        /// <summary>Restarts the coordinator: every logger drops off and announces itself again.</summary>
        public void ResetRFC101A()
        {
            foreach (var device in AttachedDevices.ToList())
                Detach(device);
            AnnounceMe();
        }

        public void Dispose()
        {
            Enabled = false;
        }
    }
}
