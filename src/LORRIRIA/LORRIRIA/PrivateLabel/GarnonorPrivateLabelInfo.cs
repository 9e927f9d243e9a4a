/*
 * Defines a private-label profile that maps device models to the names and descriptions shown for
 * them, alongside the executable name, company code and four interface text entries. A single
 * instance is created in the static constructor and reached through Instance. The two Populate
 * overrides fill dictionaries handed to them; each device entry pairs a default name with a
 * labeler callback that renames a given device and returns whether it applied a label. Most
 * callbacks always return true, while the pressure-logger callbacks pick a name from the sensor's
 * range and unit and can return without labeling.
 */
namespace LORRIRIA.PrivateLabel
{
    using VelleNix;
    using VelleNix.Properties;
    using VelleNix.Units;
    using MTCommon;
    using MTCommon.Extensions;
    using LORRIRIA.Properties;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using DeviceModel = VelleNix.Device.DeviceModel;

    public sealed class GarnonorPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Set once by the static constructor and returned unchanged by Instance.
        /// </summary>
        private static readonly GarnonorPrivateLabelInfo instance;

        /// <summary>
        /// The static constructor runs before the first access to Instance, so the field is never
        /// seen unset through that property.
        /// </summary>
        static GarnonorPrivateLabelInfo() { instance = new GarnonorPrivateLabelInfo(); }

        public static GarnonorPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        public override string ExeName
        {
            get { return "Quest Mark IV.exe"; }
        }

        public override string CompanyCode
        {
            get { return "Garnonor"; }
        }

        /// <summary>
        /// Adds four fixed interface text entries keyed by string; the HelpUrl entry holds the
        /// executable file name, not a web address.
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            labels.Add("CompanyName", "Garnonor Instruments");
            labels.Add("HelpUrl", "Quest Mark IV.exe");
            labels.Add("HelpText", "Help with 'Quest Mark IV.exe'");
            labels.Add("WizardText", "Wizard");
        }

        /// <summary>
        /// Registers one DeviceLabelingInfo per device model, each holding a default name and a
        /// callback that later sets the name, description and sometimes the full name of the device
        /// it is given, then returns whether labeling succeeded. Every model key is added once
        /// here; adding a model already present would make Add fail on the standard dictionary
        /// types.
        /// </summary>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // These four locals are captured by the callbacks below, so they outlive this method
            // and are shared by the TrackIt and Mx2001 callbacks across every call rather than
            // being fresh for each device.
            bool labeled = false;
            int range = 0;
            UnitBase unit;
            String description = string.Empty;

            // The default name is the unvented MH-33001 text; the callback chooses between the
            // MH-33002 vented and MH-33001 unvented names when a device is labeled.
            labels.Add(DeviceModel.VT8001BWLUX, new DeviceLabelingInfo(
                "Garnonor-MH-33001-Water-Level-UX",
                device =>
                {
                    // BitTest on the model subtype with 0x0 decides the variant: true gives the
                    // vented name and description, false the unvented ones. Both branches return
                    // true, so this model always counts as labeled.
                    if (device.ModelInformation.Subtype.BitTest(0x0))
                    {
                        device.SetName("Garnonor-MH-33002-Water-Level-UX");
                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.VentedWaterLevelDataLogger);
                    }
                    else
                    {
                        device.SetName("Garnonor-MH-33001-Water-Level-UX");
                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.UnventedWaterLevelDataLogger);
                    }

                    return true;
                }));

            // Fixed entry: the callback ignores the device's details, sets the same name as the
            // default plus a resource description, and leaves the full name untouched.
            labels.Add(DeviceModel.TP3001LUX,
                new DeviceLabelingInfo(
                    "Garnonor-MH-33005-Shallow-Auger-Temp-UX",
                    device =>
                    {
                        device.SetName("Garnonor-MH-33005-Shallow-Auger-Temp-UX");
                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.SubmersibleTemperatureDataLogger);
                        return true;
                    }));

            labels.Add(DeviceModel.TH3001DUX,
                new DeviceLabelingInfo(
                    "Garnonor-MH-33003-High-Temp-UX",
                    device =>
                    {
                        device.SetName("Garnonor-MH-33003-High-Temp-UX");
                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.HighTemperatureDataLogger);
                        return true;
                    }));

            // ADT0AUSB gets the Data-Only name but the portable temperature resource description.
            labels.Add(DeviceModel.ADT0AUSB, new DeviceLabelingInfo(
                "Garnonor-MH-33004-Data-Only-UX",
                device =>
                {
                    device.SetName("Garnonor-MH-33004-Data-Only-UX");
                    device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.PortableTemperatureDataLogger);
                    return true;
                }));

            // OnSetU30 and TrackItTemperature share identical names and literal descriptions, so
            // both models appear as the same product.
            labels.Add(
                DeviceModel.OnSetU30,
                new DeviceLabelingInfo(
                    "Quest Temp UX Data Logger",
                    device =>
                    {
                        device.SetName("Quest Temp UX Data Logger");
                        device.SetDescription("Temperature Data Logger");
                        return true;
                    }));

            labels.Add(
                DeviceModel.TrackItTemperature,
                new DeviceLabelingInfo(
                    "Quest Temp UX Data Logger",
                    device =>
                    {
                        device.SetName("Quest Temp UX Data Logger");
                        device.SetDescription("Temperature Data Logger");
                        return true;
                    }));

            labels.Add(
                DeviceModel.OnSetRhTempU30,
                new DeviceLabelingInfo(
                    "Garnonor MH-32003 Solano UX",
                    device =>
                    {
                        device.SetName("Garnonor MH-32003 Solano UX");
                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.RHTempDescGarnonor);
                        return true;
                    }));

            // TrackIt reads its pressure sensor from channel 1, whereas Mx2001 below reads channel
            // 0, so this callback relies on the device having a second channel.
            labels.Add(
                DeviceModel.TrackIt,
                new DeviceLabelingInfo(
                    "MH-33002 Quest Mark IV UX",
                    device =>
                    {
                        Range sensorRange;

                        sensorRange = device.Channels[1].SensorRange;

                        // The cast to int drops any fraction of the sensor maximum: a maximum of
                        // 30.5 becomes 30 and still matches case 30, while 29.9 becomes 29 and
                        // matches no case.
                        range = (int)sensorRange.Maximum;

                        unit = device.Channels[1].SensorUnit.Base;

                        // The description is formatted before the switch from the range and the
                        // unit's text, for example arguments 100 and the InchesOfWater text, and
                        // is applied only in branches that also set a name.
                        description = string.Format(LORRIRIA.Properties.PrivateLabelRes.PressureTemperatureDataLoggerRangeFormat, range, unit.ToString());

                        // Cases 30, 100, 300 and 500 label any unit, choosing the inWC name for
                        // InchesOfWater and a kPa name otherwise; for example range 300 with
                        // another unit gets the 0 to 70 kPa name. Ranges not listed set nothing
                        // and leave labeled at whatever value it already holds.
                        switch (range)
                        {
                            case 30:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 30 inWC)");
                                }
                                else
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 8 kPa)");
                                }

                                // The full name copies the name just set, so SetName has to run
                                // before this call.
                                device.SetFullName(device.Name);
                                device.SetDescription(description);
                                labeled = true;
                                break;
                            case 100:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 100 inWC)");
                                }
                                else
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 25 kPa)");
                                }

                                device.SetFullName(device.Name);
                                device.SetDescription(description);
                                labeled = true;
                                break;
                            case 300:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 300 inWC)");
                                }
                                else
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 70 kPa)");
                                }

                                device.SetFullName(device.Name);
                                device.SetDescription(description);
                                labeled = true;
                                break;
                            case 500:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 500 inWC)");
                                }
                                else
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 125 kPa)");
                                }

                                device.SetFullName(device.Name);
                                device.SetDescription(description);
                                labeled = true;
                                break;
                            // For 1000 and 5000 only InchesOfWater is labeled; any other unit
                            // reaches break with no name, no description and no change to labeled.
                            case 1000:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 1000 inWC)");
                                    device.SetFullName(device.Name);
                                    device.SetDescription(description);
                                    labeled = true;
                                }
                                break;
                            case 5000:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 5000 inWC)");
                                    device.SetFullName(device.Name);
                                    device.SetDescription(description);
                                    labeled = true;
                                }
                                break;
                        }

                        // Returns the shared labeled flag, which this callback sets to true only
                        // in a branch that applied a name.
                        return labeled;
                    }));

            // Mx2001 uses the same range and unit table as TrackIt, but takes channel 0 and
            // formats its description with the pressure-only format string instead of the
            // pressure-temperature one.
            labels.Add(
                DeviceModel.Mx2001,
                new DeviceLabelingInfo(
                    "MH-33002 Quest Mark IV UX",
                    device =>
                    {
                        Range sensorRange;

                        sensorRange = device.Channels[0].SensorRange;

                        // As in TrackIt, the int cast truncates the maximum before it is matched
                        // against the cases.
                        range = (int)sensorRange.Maximum;

                        unit = device.Channels[0].SensorUnit.Base;

                        description = string.Format(LORRIRIA.Properties.PrivateLabelRes.PressureDataLoggerRangeFormat, range, unit.ToString());

                        switch (range)
                        {
                            case 30:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 30 inWC)");
                                }
                                else
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 8 kPa)");
                                }

                                device.SetFullName(device.Name);
                                device.SetDescription(description);
                                labeled = true;
                                break;
                            case 100:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 100 inWC)");
                                }
                                else
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 25 kPa)");
                                }

                                device.SetFullName(device.Name);
                                device.SetDescription(description);
                                labeled = true;
                                break;
                            case 300:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 300 inWC)");
                                }
                                else
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 70 kPa)");
                                }

                                device.SetFullName(device.Name);
                                device.SetDescription(description);
                                labeled = true;
                                break;
                            case 500:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 500 inWC)");
                                }
                                else
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 125 kPa)");
                                }

                                device.SetFullName(device.Name);
                                device.SetDescription(description);
                                labeled = true;
                                break;
                            case 1000:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 1000 inWC)");
                                    device.SetFullName(device.Name);
                                    device.SetDescription(description);
                                    labeled = true;
                                }
                                break;
                            case 5000:
                                if (unit == UnitBase.InchesOfWater)
                                {
                                    device.SetName("Garnonor MH-33002 Quest Mark IV UX (0 to 5000 inWC)");
                                    device.SetFullName(device.Name);
                                    device.SetDescription(description);
                                    labeled = true;
                                }
                                break;
                        }

                        return labeled;
                    }));

            // Both triggered models use literal names and descriptions; the GTLC variant adds
            // light to each, and neither sets a full name.
            labels.Add(
                DeviceModel.TriggeredMRDT5,
                new DeviceLabelingInfo(
                    "MR-23002 Time Temp Data Logger",
                    device =>
                    {
                        device.SetName("MR-23002 Time Temp Data Logger");
                        device.SetDescription("Time and Temperature Data Logger");

                        return true;
                    }));

            labels.Add(
                DeviceModel.TriggeredMRDT5_GTLC,
                new DeviceLabelingInfo(
                    "MR-21003 Time Temp Light Data Logger",
                    device =>
                    {
                        device.SetName("MR-21003 Time Temp Light Data Logger");
                        device.SetDescription("Time, Temperature and Light Data Logger");

                        return true;
                    }));

            // RhTempUx reuses the RHTempDescGarnonor description also used for OnSetRhTempU30 and
            // leaves the full name unset.
            labels.Add(
                DeviceModel.RhTempUx,
                new DeviceLabelingInfo(
                    "Garnonor RH Temp UX Data Logger",
                    device =>
                    {
                        device.SetName("Garnonor RH Temp UX Data Logger");
                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.RHTempDescGarnonor);

                        return true;
                    }));

            // TP1001 copies its name into the full name and takes its description from
            // PRHTempDescGarnonor.
            labels.Add(
                DeviceModel.TP1001,
                new DeviceLabelingInfo(
                    "MH-33001 Quest Pressure Garnonor UX",
                    device =>
                    {
                        device.SetName("MH-33001 Quest Pressure Garnonor UX");
                        device.SetFullName(device.Name);
                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.PRHTempDescGarnonor);

                        return true;
                    }));

            labels.Add(
                DeviceModel.HiTempUx,
                new DeviceLabelingInfo(
                    "Garnonor High Temp UX",
                    device =>
                    {
                        // The parity of the major revision picks the name: an even Major such as 2
                        // gives the plain name, an odd Major such as 3 gives the name ending in
                        // II. The description is the same for both.
                        if (device.ModelInformation.Revision.Major % 2 == 0)
                        {
                            device.SetName("Garnonor High Temp UX Data Logger");
                        }
                        else
                        {
                            device.SetName("Garnonor High Temp UX Data Logger II");
                        }

                        device.SetFullName(device.Name);
                        device.SetDescription(LORRIRIA.Properties.PrivateLabelRes.HighTemperatureDataLogger);

                        return true;
                    }));

            // Tx2001 and RHTx2001 take their descriptions from the VelleNix DeviceRes resources
            // instead of PrivateLabelRes, and both copy the new name into the full name.
            labels.Add(
                DeviceModel.Tx2001,
                new DeviceLabelingInfo(
                    "Garnonor Temp UX Data Logger",
                    device =>
                    {
                        device.SetName("Garnonor Temp UX Data Logger");
                        device.SetFullName(device.Name);
                        device.SetDescription(VelleNix.Properties.DeviceRes.TempDesc);

                        return true;
                    }));

            labels.Add(
                DeviceModel.RHTx2001,
                new DeviceLabelingInfo(
                    "Garnonor Humidity Temp UX Data Logger",
                    device =>
                    {
                        device.SetName("Garnonor Humidity Temp UX Data Logger");
                        device.SetFullName(device.Name);
                        device.SetDescription(VelleNix.Properties.DeviceRes.RHTempDesc);

                        return true;
                    }));
        }
    }
}
