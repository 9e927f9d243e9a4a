using System.Collections.ObjectModel;
using System.Windows.Input;
using MTCommon;
using MTControls.Helpers;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// The state of a wireless coordinator: its address, the loggers attached to it and the beacons heard.
    /// </summary>
    internal sealed class WirelessDiagnosticsViewModel : NotifyPropertyChangedBase
    {
        private readonly MiWiManager manager;
        private readonly ObservableCollection<BeaconVM> beacons = new ObservableCollection<BeaconVM>();

        public WirelessDiagnosticsViewModel(MiWiManager manager)
        {
            this.manager = manager;
            GetBeaconCommand = new RelayCommand(_ => GetBeacon());
            ResetCommand = new RelayCommand(_ => manager.ResetRFC101A());
        }

        public string MyAddress
        {
            get { return manager.MyAddress.ToLongString(); }
        }

        public ObservableCollection<Device> AttachedLoggers
        {
            get { return manager.AttachedDevices; }
        }

        public ObservableCollection<BeaconVM> Beacons
        {
            get { return beacons; }
        }

        public ICommand GetBeaconCommand { get; private set; }

        public ICommand ResetCommand { get; private set; }

        /// <summary>
        /// Asks the network to announce itself and records the coordinator's beacon.
        /// </summary>
        private void GetBeacon()
        {
            manager.AnnounceMe();
            beacons.Add(new BeaconVM(new RFC1000Beacon(manager.MyAddress)));
            foreach (var beacon in beacons)
            {
                beacon.UpdateConnectedDevices();
            }
        }
    }
}
