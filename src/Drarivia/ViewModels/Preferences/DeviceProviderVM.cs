/*
 * Wraps a DeviceProviderBase for display. DeviceProviderVM's getters read the provider's name,
 * hardware name, enabled state and attached-device count on every call, and
 * DeviceProviderVMFactory gives a MiWiManager a MiWiManagerVM and every other provider the plain
 * wrapper.
 */
using VelleNix.Communications;
using MTCommon;

namespace LORRIRIA.PreferenceUI
{
    public class DeviceProviderVM : NotifyPropertyChangedBase
    {
        private DeviceProviderBase _Provider;

        /// <summary>
        /// Internal so the collection handler in CommunicationsPrefsVM can match a removed provider
        /// to its view model.
        /// </summary>
        internal DeviceProviderBase Provider { get { return _Provider; } private set { _Provider = value; } }

        public string HardwareName
        {
            get { return Provider.HardwareName; }
        }

        public string Name
        {
            get { return Provider.Name; }
        }

        public int ConnectedDevices
        {
            get { return Provider.AttachedDevices.Count; }
        }

        public bool Enabled
        {
            get { return Provider.Enabled; }
        }

        internal DeviceProviderVM(DeviceProviderBase provider)
        {
            Provider = provider;
        }
    }

    public static class DeviceProviderVMFactory
    {
        internal static DeviceProviderVM GetVM(DeviceProviderBase provider)
        {
            if (provider is MiWiManager)
                return new MiWiManagerVM(provider as MiWiManager);

            return new DeviceProviderVM(provider);
        }
    }
}
