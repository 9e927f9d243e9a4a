/*
 * Supplies one shared set of private-label settings: a fixed executable name and company code,
 * interface label strings keyed by resource name, and a per-device-model table of labeling
 * entries. Each entry pairs a default display name with a delegate that writes a name, and for
 * some models a full name or description, onto a connected device and returns whether it did so.
 * Several labelers build the name from the device's channel range, sensor unit, subtype bits,
 * revision or display feature. The locals declared at the top of the device method are captured by
 * those delegates, so every delegate built in that method shares them.
 */
using System.Collections;
using VelleNix;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using DeviceModel = VelleNix.Device.DeviceModel;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Sealed, so the static instance below is the only way to reach these overrides; no subclass
    /// can change the label data.
    /// </summary>
    public sealed class OmegaPrivateLabelInfo : PrivateLabelInfo
    {
        #region Singleton Pattern

        /// <summary>
        /// Created once when the type is first touched; it is read-only, so every caller gets the
        /// same object for the life of the process.
        /// </summary>
        private static readonly OmegaPrivateLabelInfo instance;
        /// <summary>
        /// The static constructor runs exactly once, before the first access to any static member,
        /// so Instance is never null when read.
        /// </summary>
        static OmegaPrivateLabelInfo() { instance = new OmegaPrivateLabelInfo(); }
        public static OmegaPrivateLabelInfo Instance { get { return instance; } }

        #endregion

        #region Properties

        /// <summary>
        /// Expression-bodied, so each read returns the same constant and needs no backing field.
        /// </summary>
        public override string ExeName => "DrariviaCore";

        public override string CompanyCode => "OMEGA";

        /// <summary>
        /// Fills the supplied dictionary with interface keys: graphics file names for the "gfx_"
        /// keys and display text for the "str_" keys. IDictionary.Add throws ArgumentException on a
        /// key that is already present, so the dictionary must not already hold any of these keys.
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            labels.Add("gfx_OfflineIcon", "omega-icon-20-orange.png");
            labels.Add("gfx_OfflineImage", "omega-logo-white.png");
            labels.Add("gfx_MainOverlay", "");
            labels.Add("str_PrintFooterOverlay", "OMEGA LSD4 Private Label 3.11");
            labels.Add("str_Label05", "Label 05");
            labels.Add("str_Label06", "Label 06");
            labels.Add("str_Label07", "Label 07");
            labels.Add("str_Label08", "Label 08");
            labels.Add("str_Label09", "Label 09");
            labels.Add("str_Label10", "Label 10");
            labels.Add("str_Label11", "Label 11");
            labels.Add("str_Label12", "Label 12");
        }

        /// <summary>
        /// Each DeviceModel key maps to a DeviceLabelingInfo holding a default name and a delegate
        /// run against a live device. Because Add throws on a repeated key, each model may appear
        /// only once. Some delegates call only SetName, while others also call SetFullName or
        /// SetDescription, so the fields a device ends up with depend on its model.
        /// </summary>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // These five locals are captured by the lambdas below rather than declared inside
            // them, so all labelers that use them read and write the same variables, and the
            // values persist between calls.
            int range = 0;
            string unit;
            bool labeled = false;
            string nameFormat = string.Empty;
            string descFormat = string.Empty;
            // Shared naming helpers: each takes the device and a base name, sets the name and full
            // name, and returns true.
            System.Func<VelleNix.Device, string, bool> nameLegacyVoltDevice;
            System.Func<VelleNix.Device, string, bool> nameCurrentDevice;
            System.Func<VelleNix.Device, string, bool> nameVoltDevice;
            // Names a voltage device from its range. The lower four bits of the subtype select
            // where the range comes from: below 8 it uses channel 0's reference range, and from 8
            // up it uses channel 0's sensor maximum. Channel 0 must exist.
            nameLegacyVoltDevice = (device, name) =>
            {
                double maxRange = (int)(device.ModelInformation.Subtype & 0xF) < 8 ?
                    device.Channels[0].ReferenceRange :
                    device.Channels[0].SensorRange.Maximum;
                // Ranges under one volt are shown in millivolts, truncated to an integer: 0.5
                // gives (int)500 = "500mV". Larger values print the double as is, so 10 gives
                // "10V" and "Model 5 10V". The decimal separator follows the current culture.
                var range_lbl = maxRange < 1 ? $"{(int)(1000 * maxRange)}mV" : $"{maxRange}V";

                // The base name and the range label are joined by a single space. Name and full
                // name are set to the same text.
                string deviceName = $"{name} {range_lbl}";
                device.SetName(deviceName);
                device.SetFullName(deviceName);

                return true;
            };

            #region New Device-specific Labelers

            // Here the name is treated as a composite format string, and its {0} placeholder
            // receives the range and unit. The range is channel 0's sensor maximum truncated to
            // int, so 10.7 becomes 10. The unit label is upper-cased, so a unit labeled "v" gives
            // "10V".
            nameVoltDevice = (device, name) =>
            {
                // This assigns the shared captured range and unit rather than fresh locals.
                range = (int)device.Channels[0].SensorRange.Maximum;
                unit = device.Channels[0].SensorUnit.Label.ToUpper();
                string deviceName = string.Format(name, $"{range}{unit}");
                device.SetName(deviceName);
                device.SetFullName(deviceName);

                return true;
            };

            // Like the volt helper, but for units whose base is current it rescales to milliamps.
            // The maximum is cast to int first and then multiplied, so a maximum of 2.5 becomes 2
            // and then 2000. The unit then becomes the upper-cased milliampere label.
            nameCurrentDevice = (device, name) =>
            {
                var channel = device.Channels[0];
                range = (int)channel.SensorRange.Maximum;
                unit = channel.SensorUnit.Label.ToUpper();

                if (channel.SensorUnit.Base == VelleNix.Units.UnitBase.Current)
                {
                    range *= 1000;
                    unit = VelleNix.Units.Milliamperes.Instance.Label.ToUpper();
                }

                // The name again acts as a format string; {0} gets the range and unit together.
                string deviceName = string.Format(name, $"{range}{unit}");
                device.SetName(deviceName);
                device.SetFullName(deviceName);

                return true;
            };

            #endregion

            // The simple entries below set only the name to a fixed string and always report
            // success.
            labels.Add(DeviceModel.Hx94C_V, new DeviceLabelingInfo("Temp/Humidity", device => { device.SetName("Temp/Humidity"); return true; }));
            labels.Add(DeviceModel.Hx94C_VS, new DeviceLabelingInfo("Internal Humidity", device => { device.SetName("Internal Humidity"); return true; }));
            labels.Add(DeviceModel.Hx94C_T, new DeviceLabelingInfo("External Temperature", device => { device.SetName("External Temperature"); return true; }));
            labels.Add(DeviceModel.Hx94C_TS, new DeviceLabelingInfo("Internal Temperature", device => { device.SetName("Internal Temperature"); return true; }));
            labels.Add(DeviceModel.Hx94C_2Temp_Plus, new DeviceLabelingInfo("2CH Kit", device => { device.SetName("2CH Kit"); return true; }));
            // Unlike most fixed entries, this one also sets the full name.
            labels.Add(DeviceModel.Hx94C_Graph, new DeviceLabelingInfo("A READER", device => { device.SetName("A READER"); device.SetFullName("A READER"); return true; }));
            labels.Add(DeviceModel.Hx94C_Trend, new DeviceLabelingInfo("TEMPERATURE", device => { device.SetName("TEMPERATURE"); return true; }));
            // Delegates to the legacy volt helper, so the final name gets a range label appended,
            // for example "Model 5 500mV".
            labels.Add(DeviceModel.OM_CP_Therm0, new DeviceLabelingInfo("Model 5", device => nameLegacyVoltDevice(device, "Model 5")));
            labels.Add(DeviceModel.Hx94C_RH_Trend, new DeviceLabelingInfo("HUMIDITY", device => { device.SetName("HUMIDITY"); device.SetFullName("HUMIDITY"); return true; }));
            labels.Add(DeviceModel.Hx94C_Jack_2Temp, new DeviceLabelingInfo("2CH JACK", device => { device.SetName("2CH JACK"); return true; }));
            labels.Add(DeviceModel.Hx94C_Jack_T, new DeviceLabelingInfo("2CH EXT JACK TEMP", device => { device.SetName("2CH EXT JACK TEMP"); return true; }));
            labels.Add(DeviceModel.Hx94C_Jack_RH, new DeviceLabelingInfo("2CH EXT JACK RH", device => { device.SetName("2CH EXT JACK RH"); return true; }));
            labels.Add(DeviceModel.OM_CP_Therm1, new DeviceLabelingInfo("Gold Plug United", device => { device.SetName("Gold Plug United"); return true; }));
            labels.Add(DeviceModel.OM_CP_Volt1, new DeviceLabelingInfo("Trans3E0B", device => { device.SetName("Trans3E0B"); return true; }));
            labels.Add(DeviceModel.OM_CP_RTD, new DeviceLabelingInfo("Gold Plug Europe", device => { device.SetName("Gold Plug Europe"); return true; }));
            labels.Add(DeviceModel.OM_CP_Current, new DeviceLabelingInfo("Output", device => { device.SetName("Output"); return true; }));
            labels.Add(DeviceModel.OM_CP_Volt_1, new DeviceLabelingInfo("DLGVOLT", device => { device.SetName("DLGVOLT"); device.SetFullName("DLGVOLT"); return true; }));
            labels.Add(DeviceModel.OM_CP_CustV, new DeviceLabelingInfo("Ohm V3", device => { device.SetName("Ohm V3"); device.SetFullName("Ohm V3"); return true; }));
            labels.Add(DeviceModel.OM_CP_CustTemp, new DeviceLabelingInfo("Ohm T3", device => { device.SetName("Ohm T3"); device.SetFullName("Ohm T3"); return true; }));
            labels.Add(DeviceModel.OM_CP_Thermocouple, new DeviceLabelingInfo("OHM TH", device => { device.SetName("OHM TH"); return true; }));
            // Reads channel 2, so the device must have at least three channels. The name is set
            // only when the truncated maximum is one of the six listed ranges; any other range
            // leaves the device untouched and returns the current value of the shared labeled
            // flag.
            labels.Add(DeviceModel.OM_CP_TC, new DeviceLabelingInfo("TPRTDTH", device =>
            {
                nameFormat = "TPRTDTH{0}{1}";
                // The description format comes from the resource file and is called with the same
                // two arguments as the name, range and unit.
                descFormat = PrivateLabelRes.TCTempPressRecorderRangeFormat;
                range = (int)device.Channels[2].SensorRange.Maximum;
                // The suffix is "F" when channel 2's unit base is temperature, and "C" for any
                // other base. For example, a temperature-based range of 300 gives "TPRTDTH300F".
                unit = device.Channels[2].SensorUnit.Base == VelleNix.Units.UnitBase.Temperature ? "F" : "C";
                switch (range)
                {
                    case 30:
                    case 100:
                    case 300:
                    case 500:
                    case 1000:
                    case 5000:
                        device.SetName(string.Format(nameFormat, range, unit));
                        device.SetFullName(string.Format(nameFormat, range, unit));
                        device.SetDescription(string.Format(descFormat, range, unit));
                        labeled = true;
                        break;
                }

                return labeled;
            }));
            // Strain-gauge maxima are scaled by 1000 and then truncated. A maximum of 0.1 gives
            // 100 and the name "STN100", while 0.05 gives 50, which matches no case, so nothing is
            // set.
            labels.Add(DeviceModel.OM_CP_StrainGauge, new DeviceLabelingInfo("BLDSTN", device =>
            {
                nameFormat = "STN{0}";
                descFormat = PrivateLabelRes.StrainGaugeRangeFormat;
                range = (int)(1000 * device.Channels[0].SensorRange.Maximum);
                switch (range)
                {
                    case 10:
                    case 25:
                    case 100:
                    case 1000:
                        device.SetName(string.Format(nameFormat, range));
                        device.SetFullName(string.Format(nameFormat, range));
                        device.SetDescription(string.Format(descFormat, range));
                        labeled = true;
                        break;
                }
                return labeled;
            }));
            // The legacy volt path applies here too; the subtype's low bits decide between the
            // reference range and the sensor maximum.
            labels.Add(DeviceModel.OM_CP_V, new DeviceLabelingInfo("Model 38", device => nameLegacyVoltDevice(device, "Model 38")));
            // The current helper is given a name with no {0} placeholder, so string.Format returns
            // it unchanged and the computed range and unit do not appear.
            labels.Add(DeviceModel.OM_MAC_Therm2, new DeviceLabelingInfo("Model 39", device => nameCurrentDevice(device, "Model 39")));
            // Same range filter and description resource as the strain-gauge entry above. Only the
            // name prefix differs, so a scaled range of 25 gives "Model 40 25".
            labels.Add(DeviceModel.OM_MAC_StrainGauge, new DeviceLabelingInfo("OHMUSB1 STRNGAUGE", device =>
            {
                nameFormat = "Model 40 {0}";
                descFormat = PrivateLabelRes.StrainGaugeRangeFormat;
                range = (int)(1000 * device.Channels[0].SensorRange.Maximum);
                switch (range)
                {
                    case 10:
                    case 25:
                    case 100:
                    case 1000:
                        device.SetName(string.Format(nameFormat, range));
                        device.SetFullName(string.Format(nameFormat, range));
                        device.SetDescription(string.Format(descFormat, range));
                        labeled = true;
                        break;
                }
                return labeled;
            }));
            // These fixed entries set only the name; the full name is left as the device reports
            // it.
            labels.Add(DeviceModel.OM_CP_Mux28, new DeviceLabelingInfo("FastMux", device => { device.SetName("FastMux"); return true; }));
            labels.Add(DeviceModel.OM_MAC_2Temp, new DeviceLabelingInfo("OHMUSB2 TEMP", device => { device.SetName("OHMUSB2 TEMP"); return true; }));
            labels.Add(DeviceModel.OM_MAC_1Temp, new DeviceLabelingInfo("OHMUSB1 TEMP", device => { device.SetName("OHMUSB1 TEMP"); return true; }));
            labels.Add(DeviceModel.OM_MAC_2Volt, new DeviceLabelingInfo("OHMUSB2 VOLT", device => { device.SetName("OHMUSB2 VOLT"); return true; }));
            labels.Add(DeviceModel.OM_MAC_1Volt, new DeviceLabelingInfo("OHMUSB1 VOLT", device => { device.SetName("OHMUSB1 VOLT"); return true; }));
            labels.Add(DeviceModel.OM_MAC_Th2, new DeviceLabelingInfo("OHMUSB2 TH", device => { device.SetName("OHMUSB2 TH"); return true; }));
            labels.Add(DeviceModel.OM_MAC_Th1, new DeviceLabelingInfo("OHMUSB1 TH", device => { device.SetName("OHMUSB1 TH"); return true; }));
            labels.Add(DeviceModel.OM_MAC_RTD2, new DeviceLabelingInfo("OHMUSB2 RTD", device => { device.SetName("OHMUSB2 RTD"); return true; }));
            labels.Add(DeviceModel.OM_MAC_RTD1, new DeviceLabelingInfo("OHMUSB1 RTD", device => { device.SetName("OHMUSB1 RTD"); return true; }));
            labels.Add(DeviceModel.OM_MAC_Therm1, new DeviceLabelingInfo("OHMUSB1 THERM", device => { device.SetName("OHMUSB1 THERM"); return true; }));
            labels.Add(DeviceModel.OM_MAC_TemperaturePressure, new DeviceLabelingInfo("OHMUSB1 TEMPPRESS", device => { device.SetName("OHMUSB1 TEMPPRESS"); return true; }));
            labels.Add(DeviceModel.OM_Model217, new DeviceLabelingInfo("Model 217", device => { device.SetName("Model 217"); return true; }));
            labels.Add(DeviceModel.OM_Model222, new DeviceLabelingInfo("Model 222", device => { device.SetName("Model 222"); return true; }));
            // This entry and the next also set the full name, unlike the neighbouring fixed
            // entries.
            labels.Add(DeviceModel.OM_MAC_Th4, new DeviceLabelingInfo("OHMUSB2 TH", device => { device.SetName("OHMUSB2 TH"); device.SetFullName("OHMUSB2 TH"); return true; }));
            labels.Add(DeviceModel.OM_MAC_RTD4, new DeviceLabelingInfo("OHMUSB4 RTD", device => { device.SetName("OHMUSB4 RTD"); device.SetFullName("OHMUSB4 RTD"); return true; }));
            labels.Add(DeviceModel.OM_Model29, new DeviceLabelingInfo("Model 29", device => { device.SetName("Model 29"); return true; }));
            // The subtype's BitTest(0) result picks between two fixed names. Both branches report
            // success.
            labels.Add(DeviceModel.OM_MAC_Iso_Plus, new DeviceLabelingInfo("Model 25", device =>
            {
                if (device.ModelInformation.Subtype.BitTest(0))
                    device.SetName("OHM USB I 4.2");
                else
                    device.SetName("PaperlessU");
                return true;
            }));
            labels.Add(DeviceModel.OM_Model52, new DeviceLabelingInfo("Model 52", device => { device.SetName("Model 52"); return true; }));
            labels.Add(DeviceModel.OM_Model180, new DeviceLabelingInfo("Model 180", device => { device.SetName("Model 180"); return true; }));
            labels.Add(DeviceModel.OM_Model53, new DeviceLabelingInfo("Model 53", device => { device.SetName("Model 53"); return true; }));
            labels.Add(DeviceModel.OM_Model181, new DeviceLabelingInfo("Model 181", device => { device.SetName("Model 181"); return true; }));
            // Legacy volt entries: the range label is appended to the given base name.
            labels.Add(DeviceModel.OM_CP_V_1, new DeviceLabelingInfo("Model 50", device => nameLegacyVoltDevice(device, "Model 50")));
            labels.Add(DeviceModel.OM_Model178, new DeviceLabelingInfo("Model 178", device => nameLegacyVoltDevice(device, "Model 178")));
            // Current-helper entries with plain base names; because these names have no
            // placeholder, the formatted range is not shown.
            labels.Add(DeviceModel.OM_HAH_1002, new DeviceLabelingInfo("Model 51", device => nameCurrentDevice(device, "Model 51")));
            labels.Add(DeviceModel.OM_HAH_1012, new DeviceLabelingInfo("Model 179", device => nameCurrentDevice(device, "Model 179")));
            labels.Add(DeviceModel.OM_Model81, new DeviceLabelingInfo("Model 81", device => { device.SetName("Model 81"); return true; }));
            labels.Add(DeviceModel.OM_Model82, new DeviceLabelingInfo("Model 82", device => { device.SetName("Model 82"); return true; }));
            // Channel 0's maximum, truncated, is inserted into the name; a maximum of 20 gives
            // "IO4L20mA". The name and full name are set to the same text.
            labels.Add(DeviceModel.OM_IO4L_Analog, new DeviceLabelingInfo("Model 57", device => { nameFormat = "IO4L{0}mA"; range = (int)device.Channels[0].SensorRange.Maximum; device.SetName(string.Format(nameFormat, range)); device.SetFullName(string.Format(nameFormat, range)); return true; }));
            labels.Add(DeviceModel.OM_5R1_Analog, new DeviceLabelingInfo("Model 60", device => { nameFormat = "5R1{0}"; range = (int)device.Channels[0].SensorRange.Maximum; device.SetName(string.Format(nameFormat, range)); device.SetFullName(string.Format(nameFormat, range)); return true; }));
            // Reads channel 3, so these RH entries need at least four channels. The range is
            // written into the shared variable before formatting.
            labels.Add(DeviceModel.OM_MAC_RHT, new DeviceLabelingInfo("Model 58", device => { nameFormat = "RHUSB1 V3"; range = (int)device.Channels[3].SensorRange.Maximum; device.SetName(string.Format(nameFormat, range)); device.SetFullName(string.Format(nameFormat, range)); return true; }));
            labels.Add(DeviceModel.OM_MAC_RHTS, new DeviceLabelingInfo("Model 61", device => { nameFormat = "RHUSB1 V4"; range = (int)device.Channels[3].SensorRange.Maximum; device.SetName(string.Format(nameFormat, range)); device.SetFullName(string.Format(nameFormat, range)); return true; }));
            labels.Add(DeviceModel.OM_Model24, new DeviceLabelingInfo("Model 24", device => { device.SetName("Model 24"); return true; }));
            labels.Add(DeviceModel.OM_Model216, new DeviceLabelingInfo("Model 216", device => { device.SetName("Model 216"); return true; }));
            labels.Add(DeviceModel.OM_Model210, new DeviceLabelingInfo("Model 210", device => { device.SetName("Model 210"); return true; }));
            labels.Add(DeviceModel.OM_MAC_RH2, new DeviceLabelingInfo("OHMUSB2 RH", device => { device.SetName("OHMUSB2 RH"); device.SetFullName("OHMUSB2 RH"); return true; }));
            labels.Add(DeviceModel.OM_Model212, new DeviceLabelingInfo("Model 212", device => { device.SetName("Model 212"); return true; }));
            labels.Add(DeviceModel.OM_Model16, new DeviceLabelingInfo("Model 16", device => { device.SetName("Model 16"); return true; }));
            labels.Add(DeviceModel.OM_Model257, new DeviceLabelingInfo("Model 257", device => { device.SetName("Model 257"); return true; }));
            labels.Add(DeviceModel.OM_Model260, new DeviceLabelingInfo("Model 260", device => { device.SetName("Model 260"); return true; }));
            labels.Add(DeviceModel.OM_Model261, new DeviceLabelingInfo("Model 261", device => { device.SetName("Model 261"); return true; }));
            // Same range filter and F/C choice as the TC entry, but it reads channel 0 and sets no
            // description. A range of 100 with a non-temperature base gives "FastMux100C".
            labels.Add(DeviceModel.OM_CP_Mux28_T, new DeviceLabelingInfo("Model 264", device =>
            {
                nameFormat = "FastMux{0}{1}";
                range = (int)device.Channels[0].SensorRange.Maximum;
                unit = device.Channels[0].SensorUnit.Base == VelleNix.Units.UnitBase.Temperature ? "F" : "C";
                switch (range)
                {
                    case 30:
                    case 100:
                    case 300:
                    case 500:
                    case 1000:
                    case 5000:
                        device.SetName(string.Format(nameFormat, range, unit));
                        device.SetFullName(string.Format(nameFormat, range, unit));
                        labeled = true;
                        break;
                }
                return labeled;
            }));
            labels.Add(DeviceModel.OM_MAC_RH1, new DeviceLabelingInfo("OHMUSB1 RH", device => { device.SetName("OHMUSB1 RH"); device.SetFullName("OHMUSB1 RH"); return true; }));
            // This entry and the next use identical delegates. Channel 0's truncated maximum fills
            // the placeholder, so 100 gives "RU100I".
            labels.Add(DeviceModel.OM_CP_RH, new DeviceLabelingInfo("Model 241", device => { nameFormat = "RU{0}I"; range = (int)device.Channels[0].SensorRange.Maximum; device.SetName(string.Format(nameFormat, range)); device.SetFullName(string.Format(nameFormat, range)); return true; }));
            labels.Add(DeviceModel.OM_CP_Mini, new DeviceLabelingInfo("Model 241", device => { nameFormat = "RU{0}I"; range = (int)device.Channels[0].SensorRange.Maximum; device.SetName(string.Format(nameFormat, range)); device.SetFullName(string.Format(nameFormat, range)); return true; }));
            labels.Add(DeviceModel.OM_Model265, new DeviceLabelingInfo("Model 265", device => { device.SetName("Model 265"); return true; }));
            labels.Add(DeviceModel.OM_Model280, new DeviceLabelingInfo("Model 280", device => { device.SetName("Model 280"); return true; }));
            // Devices that report a display get the first name; all others keep the default text.
            labels.Add(DeviceModel.OM_SmartSensor_UnivT, new DeviceLabelingInfo("S-UNIV-T", device =>
            {
                if (device.Features.HasDisplay)
                    device.SetName("S-DPI6-T");
                else
                    device.SetName("S-UNIV-T");
                return true;
            }));
            // The runtime type check comes first, so a device of that type gets its own name
            // whether or not it has a display. Only for other devices does the display flag choose
            // between the remaining two names.
            labels.Add(DeviceModel.OM_AC_ACDC200, new DeviceLabelingInfo("CTL", device =>
            {
                if (device is VelleNix.CTL2000)
                    device.SetName("Model 271 CTL2000");
                else if (device.Features.HasDisplay)
                    device.SetName("Model 271 Display");
                else
                    device.SetName("CTL");
                return true;
            }));
            labels.Add(DeviceModel.OM_Model292, new DeviceLabelingInfo("Model 292", device => { device.SetName("Model 292"); return true; }));
            labels.Add(DeviceModel.OM_Model293, new DeviceLabelingInfo("Model 293", device => { device.SetName("Model 293"); return true; }));
            labels.Add(DeviceModel.OM_Model291, new DeviceLabelingInfo("Model 291", device => { device.SetName("Model 291"); return true; }));
            labels.Add(DeviceModel.OM_Model290, new DeviceLabelingInfo("Model 290", device => { device.SetName("Model 290"); return true; }));
            // Passed to the volt helper with a name that has no {0}, so the result equals the base
            // name; the helper still overwrites the shared range and unit.
            labels.Add(DeviceModel.OM_Model294, new DeviceLabelingInfo("Model 294", device => nameVoltDevice(device, "Model 294")));
            labels.Add(DeviceModel.OM_Model304, new DeviceLabelingInfo("Model 304", device => { device.SetName("Model 304"); return true; }));
            labels.Add(DeviceModel.OM_Model305, new DeviceLabelingInfo("Model 305", device => { device.SetName("Model 305"); return true; }));
            labels.Add(DeviceModel.OM_Model306, new DeviceLabelingInfo("Model 306", device => { device.SetName("Model 306"); return true; }));
            // Parity of the major revision picks the name: an even major such as 2 gives "Model
            // 298 Rev", and an odd one such as 3 gives "Model 298".
            labels.Add(DeviceModel.OM_Model298, new DeviceLabelingInfo("Model 298", device =>
            {
                if (device.ModelInformation.Revision.Major % 2 == 0)
                    device.SetName("Model 298 Rev");
                else
                    device.SetName("Model 298");
                return true;
            }));
            // Uses the current helper; the milliamp rescaling applies only when channel 0's unit
            // base is current.
            labels.Add(DeviceModel.OM_HAH_Certified, new DeviceLabelingInfo("Model 296", device => nameCurrentDevice(device, "Model 296")));
            labels.Add(DeviceModel.OM_Model282, new DeviceLabelingInfo("Model 282", device => { device.SetName("Model 282"); return true; }));
            labels.Add(DeviceModel.OM_Model283, new DeviceLabelingInfo("Model 283", device => { device.SetName("Model 283"); return true; }));
            // This entry and the next set both the name and the full name.
            labels.Add(DeviceModel.OM_MAC_Therm4, new DeviceLabelingInfo("OHMUSB4 THERM", device => { device.SetName("OHMUSB4 THERM"); device.SetFullName("OHMUSB4 THERM"); return true; }));
            labels.Add(DeviceModel.OM_MAC_TSTThermRTD4, new DeviceLabelingInfo("OHMUSB4 TPRTDTH", device => { device.SetName("OHMUSB4 TPRTDTH"); device.SetFullName("OHMUSB4 TPRTDTH"); return true; }));
            labels.Add(DeviceModel.OM_Model299, new DeviceLabelingInfo("Model 299", device => { device.SetName("Model 299"); return true; }));
            labels.Add(DeviceModel.OM_Model321, new DeviceLabelingInfo("Model 321", device => { device.SetName("Model 321"); return true; }));
            labels.Add(DeviceModel.OM_Model322, new DeviceLabelingInfo("Model 322", device => { device.SetName("Model 322"); return true; }));
            labels.Add(DeviceModel.OM_Model323, new DeviceLabelingInfo("Model 323", device => { device.SetName("Model 323"); return true; }));
            labels.Add(DeviceModel.OM_Model320, new DeviceLabelingInfo("Model 320", device => { device.SetName("Model 320"); return true; }));
            // Another volt-helper entry whose base name lacks a placeholder.
            labels.Add(DeviceModel.OM_Model324, new DeviceLabelingInfo("Model 324", device => nameVoltDevice(device, "Model 324")));
            labels.Add(DeviceModel.OM_Model328, new DeviceLabelingInfo("Model 328", device => { device.SetName("Model 328"); return true; }));
            labels.Add(DeviceModel.OM_HAH_D_T_1012, new DeviceLabelingInfo("Model 326", device => nameCurrentDevice(device, "Model 326")));
            labels.Add(DeviceModel.OM_MAC_TC8, new DeviceLabelingInfo("IO8TH", device => { device.SetName("IO8TH"); device.SetFullName("IO8TH"); return true; }));
            labels.Add(DeviceModel.OM_Model228, new DeviceLabelingInfo("Model 228", device => { device.SetName("Model 228"); return true; }));
            labels.Add(DeviceModel.OM_Model338, new DeviceLabelingInfo("Model 338", device => { device.SetName("Model 338"); return true; }));
            labels.Add(DeviceModel.OM_Model368, new DeviceLabelingInfo("Model 368", device => { device.SetName("Model 368"); return true; }));
            labels.Add(DeviceModel.OM_Model369, new DeviceLabelingInfo("Model 369", device => { device.SetName("Model 369"); return true; }));
            labels.Add(DeviceModel.OM_Model374, new DeviceLabelingInfo("Model 374", device => { device.SetName("Model 374"); return true; }));
            labels.Add(DeviceModel.OM_Model373, new DeviceLabelingInfo("Model 373", device => { device.SetName("Model 373"); return true; }));
            labels.Add(DeviceModel.OM_Model372, new DeviceLabelingInfo("Model 372", device => { device.SetName("Model 372"); return true; }));
            labels.Add(DeviceModel.OM_Model371, new DeviceLabelingInfo("Model 371", device => { device.SetName("Model 371"); return true; }));
            // The default name here is the same text as another model's entry; the key is still
            // distinct, so Add accepts it.
            labels.Add(DeviceModel.OM_Model302, new DeviceLabelingInfo("OHMUSB2 VOLT", device => { device.SetName("OHMUSB2 VOLT"); return true; }));
            labels.Add(DeviceModel.OM_Model303, new DeviceLabelingInfo("Model 303", device => { device.SetName("Model 303"); return true; }));
            labels.Add(DeviceModel.OM_Model300, new DeviceLabelingInfo("OHMUSB2 TH", device => { device.SetName("OHMUSB2 TH"); return true; }));
            labels.Add(DeviceModel.OM_Model301, new DeviceLabelingInfo("Model 301", device => { device.SetName("Model 301"); return true; }));
            labels.Add(DeviceModel.OM_Model340, new DeviceLabelingInfo("Model 340", device => { device.SetName("Model 340"); return true; }));
            labels.Add(DeviceModel.OM_Model341, new DeviceLabelingInfo("Model 341", device => { device.SetName("Model 341"); return true; }));
            labels.Add(DeviceModel.OM_Model375, new DeviceLabelingInfo("Model 375", device => { device.SetName("Model 375"); return true; }));
            labels.Add(DeviceModel.OM_Model378, new DeviceLabelingInfo("Model 378", device => { device.SetName("Model 378"); return true; }));
            labels.Add(DeviceModel.OM_Model395, new DeviceLabelingInfo("Model 395", device => { device.SetName("Model 395"); return true; }));
            labels.Add(DeviceModel.OM_Model381, new DeviceLabelingInfo("Model 381", device => { device.SetName("Model 381"); return true; }));
            labels.Add(DeviceModel.OM_Model394, new DeviceLabelingInfo("Model 394", device => { device.SetName("Model 394"); return true; }));
            // The display flag inserts "I" before the "-4" suffix, so a display model becomes
            // "Model 51I-4" and one without a display becomes "Model 51-4". The current helper
            // then formats that string, and since it has no {0}, the name stays as built.
            labels.Add(DeviceModel.OM_HAH_D_T_1002, new DeviceLabelingInfo("Model 402", device => nameCurrentDevice(device, $"Model 51{(device.Features.HasDisplay ? "I" : string.Empty)}-4")));
            labels.Add(DeviceModel.OM_SmartSensor_S_TMB46_I, new DeviceLabelingInfo("Model 403", device => nameCurrentDevice(device, $"Model 179{(device.Features.HasDisplay ? "I" : string.Empty)}-4")));
            labels.Add(DeviceModel.OM_CP_Therm_T, new DeviceLabelingInfo("Model 413", device => nameCurrentDevice(device, $"Model 413P{(device.Features.HasDisplay ? "I" : string.Empty)}-4")));
            labels.Add(DeviceModel.OM_Model414, new DeviceLabelingInfo("Model 414", device => nameCurrentDevice(device, $"Model 414P{(device.Features.HasDisplay ? "I" : string.Empty)}-4")));
            // These entries build a "-3" name with the same display-dependent "I" and set only the
            // name, not the full name. For example, a display model becomes "Model 404PI-3".
            labels.Add(DeviceModel.OM_HAH_D_1012, new DeviceLabelingInfo("Model 404", device => { device.SetName($"Model 404P{(device.Features.HasDisplay ? "I" : string.Empty)}-3"); return true; }));
            labels.Add(DeviceModel.OM_HAH_D_1002, new DeviceLabelingInfo("Model 405", device => { device.SetName($"Model 405P{(device.Features.HasDisplay ? "I" : string.Empty)}-3"); return true; }));
            labels.Add(DeviceModel.OM_HAH_1032, new DeviceLabelingInfo("Model 411", device => { device.SetName($"Model 411P{(device.Features.HasDisplay ? "I" : string.Empty)}-3"); return true; }));
            labels.Add(DeviceModel.OM_HAH_1042, new DeviceLabelingInfo("Model 412", device => { device.SetName($"Model 412P{(device.Features.HasDisplay ? "I" : string.Empty)}-3"); return true; }));
            labels.Add(DeviceModel.OM_Model400, new DeviceLabelingInfo("Model 400", device => { device.SetName($"Model 400P{(device.Features.HasDisplay ? "I" : string.Empty)}-3"); return true; }));
            labels.Add(DeviceModel.OM_Model401, new DeviceLabelingInfo("Model 401", device => { device.SetName($"Model 401P{(device.Features.HasDisplay ? "I" : string.Empty)}-3"); return true; }));
            labels.Add(DeviceModel.OM_Model383, new DeviceLabelingInfo("Model 383", device => { device.SetName($"Model 383P{(device.Features.HasDisplay ? "I" : string.Empty)}-3"); return true; }));
            labels.Add(DeviceModel.OM_Model382, new DeviceLabelingInfo("Model 382", device => { device.SetName($"Model 382P{(device.Features.HasDisplay ? "I" : string.Empty)}-3"); return true; }));
            // The display suffix is applied before the legacy volt helper appends the range. A
            // display unit with a 10 V range becomes "Model 50I-4 10V", and one with 0.5 V becomes
            // "Model 50I-4 500mV".
            labels.Add(DeviceModel.OM_Model406, new DeviceLabelingInfo("Model 406", device => nameLegacyVoltDevice(device, $"Model 50{(device.Features.HasDisplay ? "I" : string.Empty)}-4")));
            labels.Add(DeviceModel.OM_Model407, new DeviceLabelingInfo("Model 407", device => nameLegacyVoltDevice(device, $"Model 178{(device.Features.HasDisplay ? "I" : string.Empty)}-4")));
            labels.Add(DeviceModel.OM_Model409, new DeviceLabelingInfo("Model 409", device => nameLegacyVoltDevice(device, $"Model 409P{(device.Features.HasDisplay ? "I" : string.Empty)}-4")));
            labels.Add(DeviceModel.OM_Model410, new DeviceLabelingInfo("Model 410", device => nameLegacyVoltDevice(device, $"Model 410P{(device.Features.HasDisplay ? "I" : string.Empty)}-4")));
            // The remaining entries set a fixed name only and always return true.
            labels.Add(DeviceModel.OM_Model376, new DeviceLabelingInfo("Model 376", device => { device.SetName("Model 376"); return true; }));
            labels.Add(DeviceModel.OM_Model377, new DeviceLabelingInfo("Model 377", device => { device.SetName("Model 377"); return true; }));
            labels.Add(DeviceModel.OM_Model391, new DeviceLabelingInfo("Model 391", device => { device.SetName("Model 391"); return true; }));
            labels.Add(DeviceModel.OM_Model392, new DeviceLabelingInfo("Model 392", device => { device.SetName("Model 392"); return true; }));
            labels.Add(DeviceModel.OM_Model393, new DeviceLabelingInfo("Model 393", device => { device.SetName("Model 393"); return true; }));
        }

        #endregion
    }
}
