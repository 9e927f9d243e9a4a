using VelleNix;

namespace LORRIRIA
{
    public partial class DevicePropertiesDialog
    {
        /// <summary>
        /// Shows the properties of devices, written to them when they are connected.
        /// </summary>
        public DevicePropertiesDialog(Device[] devices)
            : this(devices, false)
        {
        }

        public DevicePropertiesDialog(Device device)
            : this(new[] { device }, false)
        {
        }
    }
}
