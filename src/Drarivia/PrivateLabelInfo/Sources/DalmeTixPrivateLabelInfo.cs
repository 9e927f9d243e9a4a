/*
 * Supplies one private-label configuration through a single shared instance: fixed executable and
 * company codes, a cloud settings object with both cloud flags off, a few interface label texts,
 * and a table mapping device models to display names. Each device entry also carries a callback
 * that renames a connected device. The protected members are overrides that fill a settings object
 * or a dictionary handed in by the caller. Both populate methods add entries with IDictionary.Add,
 * so they expect a dictionary that does not yet hold their keys.
 */
using VelleNix;
using System.Collections;

namespace LORRIRIA.PrivateLabel
{
    public sealed class DalmeTixPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Assigned once by the static constructor and never reassigned, so every read of Instance
        /// returns the same object.
        /// </summary>
        private static readonly DalmeTixPrivateLabelInfo instance;

        /// <summary>
        /// Building the object in a static constructor means it already exists when Instance is
        /// first read.
        /// </summary>
        static DalmeTixPrivateLabelInfo()
        {
            instance = new DalmeTixPrivateLabelInfo();
        }

        public static DalmeTixPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        public override string ExeName
        {
            get { return "DalmeTixCALLENEX"; }
        }

        public override string CompanyCode
        {
            get { return "CALLENEX"; }
        }

        /// <summary>
        /// Most string fields are left empty. The root name is reused as is for account creation
        /// and both data policy fields, and with a ".cloud" suffix for account information,
        /// password reset, cookies and privacy, so each of those four becomes the root followed by
        /// ".cloud".
        /// </summary>
        protected override CloudPrivateLabelInfo GetCloudSettings()
        {
            // Left empty, so the user-name slot of the settings carries no account name.
            string MTCloudUserName = string.Empty;
            string FileNameRoot = "CALLENEXCloud";
            string AccountCreationURL = FileNameRoot;
            string AccountInformationURL = FileNameRoot + ".cloud";
            string AccountPasswordResetURL = FileNameRoot + ".cloud";
            string DataHandlingAndTransfer = FileNameRoot;
            string DataCollection = FileNameRoot;
            string CookiesURL = FileNameRoot + ".cloud";
            string PrivacySecurityURL = FileNameRoot + ".cloud";

            // The constructor is positional with 21 arguments, most of them strings, so the
            // compiler cannot catch two swapped values. The last two are null here, where the
            // other label passes account and login detail types.
            CloudPrivateLabelInfo info = new CloudPrivateLabelInfo(false, false, string.Empty, string.Empty, string.Empty, MTCloudUserName,
                                                                   string.Empty, string.Empty, FileNameRoot, AccountCreationURL, AccountInformationURL,
                                                                   AccountPasswordResetURL, DataHandlingAndTransfer, DataCollection, string.Empty, string.Empty,
                                                                   PrivacySecurityURL, CookiesURL, string.Empty, null, null);
            return info;
        }

        /// <summary>
        /// Adds five fixed texts keyed by label name. The last two map to empty strings rather than
        /// being absent, so a lookup finds the key but gets no text. Add throws on an existing key,
        /// so running this twice on one dictionary fails.
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            labels.Add("LORRIRIA_VELLENIX", "CALLENEX");
            labels.Add("HIL_VIDEO_DEVICE", "UpTime");
            labels.Add("LORRIRIA_BATCH_CREATION_URL", "CALLENEXCloud");
            labels.Add("INTERFACE_LABEL_4", string.Empty);
            labels.Add("INTERFACE_LABEL_5", string.Empty);
        }

        /// <summary>
        /// Keys the table by device model, and each model can be added only once because Add
        /// rejects duplicates. Each value pairs a display name with a callback that sets the
        /// device's own name and returns true. In every entry after the first, the callback writes
        /// exactly the display name.
        /// </summary>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            labels.Add(Device.DeviceModel.UsbTEA, new DeviceLabelingInfo("UpTip", delegate(Device a)
            {
                // Casing follows the parity of the major revision. Major 2 gives 2 % 2 == 0 and
                // selects the all-capitals name, while major 3 gives 1 and selects the mixed-case
                // one. Any odd value leaves a nonzero remainder and takes the mixed-case branch.
                if (a.ModelInformation.Revision.Major % 2 == 0)
                {
                    a.SetName("UpTIP");
                }
                else
                {
                    a.SetName("UpTip");
                }
                // Reached after either branch, so the callback reports true whichever spelling was
                // set.
                return true;
            }));
            labels.Add(Device.DeviceModel.OctavePro, new DeviceLabelingInfo("Octave-Pro", delegate(Device a)
            {
                a.SetName("Octave-Pro");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTEP3000, new DeviceLabelingInfo("UpTime LT", delegate(Device a)
            {
                a.SetName("UpTime LT");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTSL_ALPHA, new DeviceLabelingInfo("UpTime L", delegate(Device a)
            {
                a.SetName("UpTime L");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTSP3000, new DeviceLabelingInfo("UpTime ST", delegate(Device a)
            {
                a.SetName("UpTime ST");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTSTH, new DeviceLabelingInfo("UpTemp", delegate(Device a)
            {
                a.SetName("UpTemp");
                return true;
            }));
            // This display name is built from the company code plus a suffix, unlike the model
            // names around it.
            labels.Add(Device.DeviceModel.BlueTooth, new DeviceLabelingInfo("CALLENEX Wireless", delegate(Device a)
            {
                a.SetName("CALLENEX Wireless");
                return true;
            }));
            labels.Add(Device.DeviceModel.SD1, new DeviceLabelingInfo("UPTIME WLVST", delegate(Device a)
            {
                a.SetName("UPTIME WLVST");
                return true;
            }));
            labels.Add(Device.DeviceModel.SD2, new DeviceLabelingInfo("UPTIME WLTST", delegate(Device a)
            {
                a.SetName("UPTIME WLTST");
                return true;
            }));
            labels.Add(Device.DeviceModel.SD3, new DeviceLabelingInfo("UPTIME WLTS", delegate(Device a)
            {
                a.SetName("UPTIME WLTS");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTSTH8, new DeviceLabelingInfo("UpTemp RH", delegate(Device a)
            {
                a.SetName("UpTemp RH");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTSTH12, new DeviceLabelingInfo("UpTemp RH+", delegate(Device a)
            {
                a.SetName("UpTemp RH+");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTSTH13, new DeviceLabelingInfo("UpTemp RH HV", delegate(Device a)
            {
                a.SetName("UpTemp RH HV");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTR54D, new DeviceLabelingInfo("E80 External Probe", delegate(Device a)
            {
                a.SetName("E80 External Probe");
                return true;
            }));
            labels.Add(Device.DeviceModel.Powerlink, new DeviceLabelingInfo("UpTemp PL", delegate(Device a)
            {
                a.SetName("UpTemp PL");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTCTC_500, new DeviceLabelingInfo("Colibri 500", delegate(Device a)
            {
                a.SetName("Colibri 500");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTCTC_1000, new DeviceLabelingInfo("Colibri 1000", delegate(Device a)
            {
                a.SetName("Colibri 1000");
                return true;
            }));
            // The name may contain spaces and parentheses. It is passed unchanged both as the
            // display name and to SetName, so the two must be edited together.
            labels.Add(Device.DeviceModel.UsbTRTD, new DeviceLabelingInfo("EasyTemp 100-RTD I (External Probe)", delegate(Device a)
            {
                a.SetName("EasyTemp 100-RTD I (External Probe)");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTRTD_HV, new DeviceLabelingInfo("EasyTemp 100-RTD II (External Probe)", delegate(Device a)
            {
                a.SetName("EasyTemp 100-RTD II (External Probe)");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTGTS01, new DeviceLabelingInfo("U12-T2C-EXT", delegate(Device a)
            {
                a.SetName("U12-T2C-EXT");
                return true;
            }));
            labels.Add(Device.DeviceModel.KSC10, new DeviceLabelingInfo("U12-T2K-I", delegate(Device a)
            {
                a.SetName("U12-T2K-I");
                return true;
            }));
            labels.Add(Device.DeviceModel.LogBook, new DeviceLabelingInfo("U12-T2K-EXT", delegate(Device a)
            {
                a.SetName("U12-T2K-EXT");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTEP4032, new DeviceLabelingInfo("UpTime PL", delegate(Device a)
            {
                a.SetName("UpTime PL");
                return true;
            }));
            labels.Add(Device.DeviceModel.UsbTEP4032_5X, new DeviceLabelingInfo("UpTime 5X", delegate(Device a)
            {
                a.SetName("UpTime 5X");
                return true;
            }));
            // To add a model, use another Add call with a key not used above, and give it a
            // callback that sets the name and returns a result as the others do.
            labels.Add(Device.DeviceModel.Microlite, new DeviceLabelingInfo("MLCTemp", delegate(Device a)
            {
                a.SetName("MLCTemp");
                return true;
            }));
        }
    }
}
