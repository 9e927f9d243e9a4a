/*
 * Supplies the Velnovik branding as one shared instance, built by the static constructor, with
 * fixed executable and company strings, three interface title strings and a table of device
 * labels. That table maps each device model to a label string plus a callback that names a given
 * device and returns true. Most callbacks set a fixed name. Four append a suffix chosen by whether
 * the device has a display. Four build the name from a channel's sensor range maximum and also set
 * the full name.
 */
using System.Collections;

using VelleNix;

using MTCommon;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Private label info for Velnovik
    /// </summary>
    public sealed class VelnovikPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Assigned only in the static constructor and readonly afterwards, so Instance hands every
        /// caller the same object.
        /// </summary>
        private static readonly VelnovikPrivateLabelInfo instance;

        /// <summary>
        /// The runtime runs this once, before the first use of any static member, so the instance
        /// exists before Instance is first read.
        /// </summary>
        static VelnovikPrivateLabelInfo()
        {
            instance = new VelnovikPrivateLabelInfo();
        }

        /// <summary>
        /// Gets the instance of the singleton class.
        /// </summary>
        public static VelnovikPrivateLabelInfo Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The exe name for this private label.
        /// </summary>
        public override string ExeName
        {
            get
            {
                return "VelleNix4 Velnovik";
            }
        }

        /// <summary>
        /// Gets the company code associated with this private label.
        /// </summary>
        public override string CompanyCode
        {
            get
            {
                return "velnovik";
            }
        }

        /// <summary>
        /// Populates the private label interface strings
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            // Under the IDictionary contract, Add throws ArgumentException for a key already
            // present, so the dictionary passed in must not already hold these three keys.
            labels.Add("mainTitle", "DRARIVIA VelleNix® 4");
            labels.Add("aboutTitle", "About VelleNix® 4");
            labels.Add("aboutHeader", "Drarivia VelleNix® 4 Software");
        }

        /// <summary>
        /// Populates the device labeling dictionary.
        /// </summary>
        /// <param name="labels">The label dictionary to be populated.</param>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // Both locals are captured by the four range-based callbacks below and so are shared
            // among them. Each of those callbacks assigns both before reading them, so a value
            // left by an earlier device never leaks into the next name.
            string nameFormat = string.Empty;
            int range;

            // Every fixed-name entry uses the same text for the label string and for the name its
            // callback sets. Each model may be added only once, since Add rejects a duplicate key.
            labels.Add(Device.DeviceModel.RTP, new DeviceLabelingInfo("Relative", dev => { dev.SetName("Relative"); return true; }));
            labels.Add(Device.DeviceModel.T4ICe, new DeviceLabelingInfo("T4 ICE", dev => { dev.SetName("T4 ICE"); return true; }));
            labels.Add(Device.DeviceModel.T4IWP, new DeviceLabelingInfo("T4i", dev => { dev.SetName("T4i"); return true; }));
            labels.Add(Device.DeviceModel.MicroTemp, new DeviceLabelingInfo("Microtemp", dev => { dev.SetName("Microtemp"); return true; }));
            labels.Add(Device.DeviceModel.MicroTempRH, new DeviceLabelingInfo("Microtemp RH", dev => { dev.SetName("Microtemp RH"); return true; }));
            // The name gains " LCD" only when the device reports a display. For example, a T4 Pro
            // with a display becomes "T4 Pro LCD", and one without stays "T4 Pro". T4Pro2 below
            // follows the same rule.
            labels.Add(Device.DeviceModel.T4Pro, new DeviceLabelingInfo("T4 Pro", dev =>
            {
                string name = "T4 Pro";
                if (dev.Features.HasDisplay) name += " LCD";

                dev.SetName(name);
                return true;
            }));
            labels.Add(Device.DeviceModel.T4Pro2, new DeviceLabelingInfo("T4 Pro", dev =>
            {
                string name = "T4 Pro";
                if (dev.Features.HasDisplay) name += " LCD";

                dev.SetName(name);
                return true;
            }));
            labels.Add(Device.DeviceModel.MicroTempLR, new DeviceLabelingInfo("Microtemp LR", dev => { dev.SetName("Microtemp LR"); return true; }));
            labels.Add(Device.DeviceModel.TemperatureOnly, new DeviceLabelingInfo("Temperature Only", dev => { dev.SetName("Temperature Only"); return true; }));
            labels.Add(Device.DeviceModel.T4i_TC, new DeviceLabelingInfo("T4i_TC", dev => { dev.SetName("T4i_TC"); return true; }));
            labels.Add(Device.DeviceModel.ICE_TC, new DeviceLabelingInfo("ICE_TC", dev => { dev.SetName("ICE_TC"); return true; }));

            // Unlike T4 Pro, the name always gets a suffix: "-LCD" with a display, giving
            // "EL-USB-RC-LCD", and "-PLUS" otherwise, giving "EL-USB-RC-PLUS". EL_USB_RCG below
            // uses the identical rule under the same label.
            labels.Add(Device.DeviceModel.EL_USB_RC, new DeviceLabelingInfo("EL-USB-RC", dev =>
            {
                string name = "EL-USB-RC";
                if (dev.Features.HasDisplay)
                    name += "-LCD";
                else
                    name += "-PLUS";

                dev.SetName(name);
                return true;

            }));

            labels.Add(Device.DeviceModel.EL_USB_RCG, new DeviceLabelingInfo("EL-USB-RC", dev =>
            {
                string name = "EL-USB-RC";
                if (dev.Features.HasDisplay)
                    name += "-LCD";
                else
                    name += "-PLUS";

                dev.SetName(name);
                return true;

            }));

            labels.Add(Device.DeviceModel.EL_USB_RCWiFi, new DeviceLabelingInfo("EL-USB-RC-Wifi", dev => { dev.SetName("EL-USB-RC-Wifi"); return true; }));

            labels.Add(Device.DeviceModel.RFR, new DeviceLabelingInfo("RFR", dev => { dev.SetName("RFR"); return true; }));

            labels.Add(Device.DeviceModel.EventLogRH, new DeviceLabelingInfo("Event Log RH", dev => { dev.SetName("Event Log RH"); return true; }));

            labels.Add(Device.DeviceModel.EventLogRHLCD, new DeviceLabelingInfo("Event Log RH LCD", dev => { dev.SetName("Event Log RH LCD"); return true; }));

            // The device must have at least one channel for index 0 to exist. The cast to int
            // truncates the maximum toward zero, so a maximum of 99.9 yields "ICE MicroTemp 99".
            // The short and full names receive the same string.
            labels.Add(Device.DeviceModel.ICEMicroTemp_TC, new DeviceLabelingInfo("ICE MicroTemp", dev =>
            {
                nameFormat = "ICE MicroTemp {0}";
                range = (int)dev.Channels[0].SensorRange.Maximum;

                dev.SetName(string.Format(nameFormat, range));
                dev.SetFullName(string.Format(nameFormat, range));
                return true;
            }));

            // Same scheme with a hyphenated format: a channel 0 maximum of 100.0 gives
            // "EL-USB-DP-100".
            labels.Add(Device.DeviceModel.EL_USB_DP, new DeviceLabelingInfo("EL-USB-DP", dev =>
            {
                nameFormat = "EL-USB-DP-{0}";
                range = (int)dev.Channels[0].SensorRange.Maximum;

                dev.SetName(string.Format(nameFormat, range));
                dev.SetFullName(string.Format(nameFormat, range));
                return true;
            }));

            // The label here is descriptive text rather than a model code, and the callback sets
            // exactly that text as the device name.
            labels.Add(Device.DeviceModel.ICEUSB_I, new DeviceLabelingInfo("Refrigerator Monitor", dev => { dev.SetName("Refrigerator Monitor"); return true; }));

            labels.Add(Device.DeviceModel.ICEUSB_II, new DeviceLabelingInfo("Freezer Monitor", dev => { dev.SetName("Freezer Monitor"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_TC_LCD, new DeviceLabelingInfo("EL-USB-TC-LCD", dev => { dev.SetName("EL-USB-TC-LCD"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_TC_I, new DeviceLabelingInfo("EL-USB-TC-I", dev => { dev.SetName("EL-USB-TC-I"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_TC_II, new DeviceLabelingInfo("EL-USB-TC-II", dev => { dev.SetName("EL-USB-TC-II"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_TC_2, new DeviceLabelingInfo("EL-USB-TC-2", dev => { dev.SetName("EL-USB-TC-2"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_TC, new DeviceLabelingInfo("EL-USB-TC", dev => { dev.SetName("EL-USB-TC"); return true; }));

            labels.Add(Device.DeviceModel.RFID, new DeviceLabelingInfo("RFID", dev => { dev.SetName("RFID"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_CO_RH_TC, new DeviceLabelingInfo("EL-USB-CO-RH-TC", dev => { dev.SetName("EL-USB-CO-RH-TC"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_CO, new DeviceLabelingInfo("EL-USB-CO", dev => { dev.SetName("EL-USB-CO"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_RH_TC_I, new DeviceLabelingInfo("EL-USB-RH-TC-I", dev => { dev.SetName("EL-USB-RH-TC-I"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_RH_TC_II, new DeviceLabelingInfo("EL-USB-RH-TC-II", dev => { dev.SetName("EL-USB-RH-TC-II"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_RH_TC_LCD, new DeviceLabelingInfo("EL-USB-RH-TC-LCD", dev => { dev.SetName("EL-USB-RH-TC-LCD"); return true; }));

            labels.Add(Device.DeviceModel.EL_USB_RH_TC_IV, new DeviceLabelingInfo("EL-USB-RH-TC-IV", dev => { dev.SetName("EL-USB-RH-TC-IV"); return true; }));

            // The range is read from channel index 3, so the device must expose at least four
            // channels. For example, a maximum of 50.0 gives "ICE MicroTemp RH 50" for both names.
            labels.Add(Device.DeviceModel.ICEMicroTempRH_TC, new DeviceLabelingInfo("ICE MicroTemp RH", dev =>
            {
                nameFormat = "ICE MicroTemp RH {0}";
                range = (int)dev.Channels[3].SensorRange.Maximum;

                dev.SetName(string.Format(nameFormat, range));
                dev.SetFullName(string.Format(nameFormat, range));
                return true;
            }));

            // Also reads channel index 3; a maximum of 60.0 gives "EL-USB-RH-DP-60".
            labels.Add(Device.DeviceModel.EL_USB_RH_DP, new DeviceLabelingInfo("EL-USB-RH-DP", dev =>
            {
                nameFormat = "EL-USB-RH-DP-{0}";
                range = (int)dev.Channels[3].SensorRange.Maximum;

                dev.SetName(string.Format(nameFormat, range));
                dev.SetFullName(string.Format(nameFormat, range));
                return true;
            }));

            // Unlike ICEMicroTempRH_TC above, this model gets a fixed name with no range, and no
            // full name is set.
            labels.Add(Device.DeviceModel.ICEMicroTempRH_TC2, new DeviceLabelingInfo("ICE MicroTemp RH", dev => { dev.SetName("ICE MicroTemp RH"); return true; }));
        }
    }
}
