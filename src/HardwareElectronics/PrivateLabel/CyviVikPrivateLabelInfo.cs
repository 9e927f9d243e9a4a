namespace LORRIRIA.PrivateLabel
{
    using System.Collections;
    using DeviceModel = VelleNix.Device.DeviceModel;

    /// <summary>
    /// This class holds the labeling information for the CyviVik private label.
    /// </summary>
    public sealed class CyviVikPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        ///  Declaration of and initialization of the singleton.
        /// </summary>
        private static readonly CyviVikPrivateLabelInfo instance = new CyviVikPrivateLabelInfo();

        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        public static CyviVikPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gets the main exe name (without file extension) of this labeled version.
        /// </summary>
        public override string ExeName
        {
            get { return "CyviVik Software"; }
        }

        /// <summary>
        /// Gets the company code used for this labeled version.
        /// </summary>
        public override string CompanyCode
        {
            get { return "SS"; }
        }

        /// <summary>
        /// Maps the interface hardware name "Orion" to the name shown for this label.
        /// GetInterfaceLabel returns any other name unchanged.
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            labels.Add("Orion", "CyviVik SpectorCheck");
        }

        /// <summary>
        /// Initializes the Device Labeling mappings for a private label.
        /// This is used during loading of a device to detect the hardware revision or
        /// device bio information to determine the default device type and description.
        /// </summary>
        /// <param name="labels">Dictionary to be populated with labeling delegates.</param>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // This runs from the base constructor, so it cannot rely on state set in this class's
            // constructor. Adding the same model twice would throw. Returning true lets
            // ApplyDeviceLabeling load the device. This label leaves SupportUnlabeledDevices
            // false, so these two models are its whole supported list.
            labels.Add(DeviceModel.VelleNix2501, new DeviceLabelingInfo("CyviVik PDNIC", a =>
            {
                a.SetName("CyviVik PDNIC");
                a.SetDescription(Properties.PrivateLabelRes.PulseDescCyviVik);
                return true;
            }));
            
            labels.Add(DeviceModel.VelleNix400S, new DeviceLabelingInfo("CyviVik PDNIC", a =>
            {
                a.SetName("CyviVik PDNIC");
                a.SetDescription(Properties.PrivateLabelRes.PulseDescCyviVik);
                return true;
            }));
        }
    }
}
