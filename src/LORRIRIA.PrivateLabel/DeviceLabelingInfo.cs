using System;
using VelleNix;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// How a private label names a device model: its default name and the method that labels a loaded device.
    /// </summary>
    public class DeviceLabelingInfo
    {
        private readonly Func<Device, bool> label;

        public DeviceLabelingInfo(string defaultName, Func<Device, bool> label)
        {
            DefaultName = defaultName;
            this.label = label;
        }

        /// <summary>
        /// Gets the name of the model before a device of it is labeled.
        /// </summary>
        public string DefaultName { get; private set; }

        /// <summary>
        /// Labels a device; false when the private label cannot take it.
        /// </summary>
        public bool Label(Device device)
        {
            return label(device);
        }
    }
}
