/*
 * Supplies the Dalrovia private-label settings through one shared instance. The executable name
 * and company code come straight from resource strings. PopulateDeviceLabeling fills a
 * caller-supplied dictionary that maps each VelleNix device model to a DeviceLabelingInfo, pairing
 * a resource string with a callback that renames a device. Most callbacks set a fixed name, while
 * four helper lambdas build the name from a channel's range. Three of those return false and leave
 * the name untouched when the range matches none of their cases. The helpers are local to the
 * method, so each call rebuilds them and the stored callbacks capture them.
 */
using System;

namespace LORRIRIA.PrivateLabel
{
    public sealed class DalroviaPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Set once by the static constructor and never reassigned, which readonly enforces.
        /// </summary>
        static readonly DalroviaPrivateLabelInfo instance;

        /// <summary>
        /// The runtime runs this once, before Instance or any other static member is first used, so
        /// every caller of Instance receives the same object.
        /// </summary>
        static DalroviaPrivateLabelInfo()
        {
            instance = new DalroviaPrivateLabelInfo();
        }

        /// <summary>
        /// Returns the object the static constructor built, so no lazy creation or locking is
        /// needed here.
        /// </summary>
        public static DalroviaPrivateLabelInfo Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Both overrides read the resource class on each access, with no caching in this class.
        /// </summary>
        public override string ExeName
        {
            get { return uiresources.Resources.dalroviaIclassXtWindowsDLL; }
        }

        public override string CompanyCode
        {
            get { return uiresources.Resources.dalroviaCompanyCode; }
        }

        /// <summary>
        /// Entries are added with IDictionary.Add, which for the standard dictionary types throws
        /// on a key already present. Calling this twice on one dictionary, or on one already
        /// holding any of these models, therefore fails at the first duplicate and keeps the
        /// entries added before it.
        /// </summary>
        protected override void PopulateDeviceLabeling(System.Collections.IDictionary labels)
        {
            // Names a device from the maximum of its second channel (index 1), so the device must
            // have at least two channels. The parameter b is a format string whose {0} receives
            // the range text, and the result becomes both the short and the full name.
            Func<VelleNix.Device, string, bool> namePrTempDevice = (a, b) =>
                {
                    bool successive = false;
                    string eccpr = string.Empty;
                    // The cast truncates toward zero, so maximums of 100.0 and 100.7 both select
                    // the 100 case. A maximum of 99.9 becomes 99 and matches nothing, so the
                    // helper returns false and leaves the names unchanged.
                    switch ((int)a.Channels[1].SensorRange.Maximum)
                    {
                        case 30:
                            eccpr = uiresources.Resources.sp30RtTemp;
                            successive = true;
                            break;
                        case 100:
                            eccpr = uiresources.Resources.sp100RtTemp;
                            successive = true;
                            break;
                        case 300:
                            eccpr = uiresources.Resources.sp300RtTemp;
                            successive = true;
                            break;
                        case 500:
                            eccpr = uiresources.Resources.sp500RtTemp;
                            successive = true;
                            break;
                        case 1000:
                            eccpr = uiresources.Resources.sp1000RtTemp;
                            successive = true;
                            break;
                    }
                    if (successive)
                    {
                        string eccName = string.Format(b, eccpr);
                        a.SetName(eccName);
                        a.SetFullName(eccName);
                    }

                    return successive;
                };

            // Unlike the other helpers this one always returns true. The first channel's maximum
            // is truncated to an int, formatted with the resource format and substituted into b,
            // so a maximum of 500.9 is formatted as the integer 500.
            Func<VelleNix.Device, string, bool> nameShockDevice = (a, b) =>
                {
                    string prName = ((int)a.Channels[0].SensorRange.Maximum).ToString(uiresources.Resources.spshockRangeFormat);
                    string itName = string.Format(b, prName);
                    a.SetName(itName);
                    a.SetFullName(itName);

                    return true;
                };

            Func<VelleNix.Device, bool> nameLegacyMultichannelVoltDevice = a =>
            {
                bool cfg = false;
                string t246 = string.Empty;

                // Scaling by 1000 before truncating lets fractional values match integer cases:
                // 2.5 becomes 2500. The low four bits of Subtype pick the source. A subtype of
                // 0x13 gives 3, which is below 9, so ReferenceRange is read; 0x1A gives 10, so
                // SensorRange.Maximum is read. A value such as 2.4999 truncates to 2499 and
                // matches no case.
                switch ((int)(1000 * ((a.ModelInformation.Subtype & 15) < 9 ? a.Channels[0].ReferenceRange : a.Channels[0].SensorRange.Maximum)))
                {
                    case 2500:
                        t246 = uiresources.Resources.sp25;
                        cfg = true;
                        break;
                    case 15000:
                        t246 = uiresources.Resources.sp15;
                        cfg = true;
                        break;
                    case 30000:
                        t246 = uiresources.Resources.sp30V;
                        cfg = true;
                        break;

                }

                if (cfg)
                {
                    // The format receives the channel count as its first argument and the range
                    // text as its second. A four-channel device whose scaled value is 15000 passes
                    // 4 and the sp15 string.
                    string itName = string.Format(uiresources.Resources.spablvdlv, a.Channels.Count, t246);

                    a.SetName(itName);
                    a.SetFullName(itName);
                }

                return cfg;
            };

            // Only 2500 and 32000 are recognised after scaling, and 32000 selects the sp30V text
            // rather than sp32.
            Func<VelleNix.Device, bool> nameVoltDevice = a =>
                {
                    bool cfg = false;
                    string t246 = string.Empty;
                    switch ((int)(1000 * a.Channels[0].SensorRange.Maximum))
                    {
                        case 2500:
                            t246 = uiresources.Resources.sp25;
                            cfg = true;
                            break;
                        case 32000:
                            t246 = uiresources.Resources.sp30V;
                            cfg = true;
                            break;

                    }
                    if (cfg)
                    {
                        // The name is built by concatenation rather than formatting, so the range
                        // text follows sp25Volt directly, with no separator added here.
                        string ati25 = uiresources.Resources.sp25Volt + t246;
                        a.SetName(ati25);
                        a.SetFullName(ati25);
                    }

                    return cfg;
                };

            // Uses the same scaling and cases as nameVoltDevice, except that 32000 selects sp32.
            // The name is formatted with the channel count, as in the legacy helper but without
            // its subtype check.
            Func<VelleNix.Device, bool> nameMultichannelVoltDevice = a =>
                {
                    bool cfg = false;
                    string t246 = string.Empty;
                    switch ((int)(1000 * a.Channels[0].SensorRange.Maximum))
                    {
                        case 2500:
                            t246 = uiresources.Resources.sp25;
                            cfg = true;
                            break;
                        case 32000:
                            t246 = uiresources.Resources.sp32;
                            cfg = true;
                            break;

                    }
                    if (cfg)
                    {
                        string spat = string.Format(uiresources.Resources.spmulPrVolt, a.Channels.Count, t246);
                        a.SetName(spat);
                        a.SetFullName(spat);
                    }

                    return cfg;
                };

            // Fixed-name entries set only the short name, to the same resource string passed as
            // the entry's first argument, and always report success. SetFullName is not called in
            // these callbacks, unlike the range-based helpers.
            labels.Add(VelleNix.Device.DeviceModel.lt2, new DeviceLabelingInfo(uiresources.Resources.spprIclassPrTemp, a =>
                {
                    a.SetName(uiresources.Resources.spprIclassPrTemp);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.lt3, new DeviceLabelingInfo(uiresources.Resources.spshockLoggers, a =>
                {
                    a.SetName(uiresources.Resources.spshockLoggers);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.lt1, new DeviceLabelingInfo(uiresources.Resources.spTempRHLoggers, a =>
                {
                    a.SetName(uiresources.Resources.spTempRHLoggers);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.lt4, new DeviceLabelingInfo(uiresources.Resources.spicTemps, a =>
                {
                    a.SetName(uiresources.Resources.spicTemps);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.lt5, new DeviceLabelingInfo(uiresources.Resources.spicRtemps, a =>
                {
                    a.SetName(uiresources.Resources.spicRtemps);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.lt7, new DeviceLabelingInfo(uiresources.Resources.spiclassMulti, a =>
                {
                    a.SetName(uiresources.Resources.spiclassMulti);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.lt8, new DeviceLabelingInfo(uiresources.Resources.spvoltL, a =>
                {
                    a.SetName(uiresources.Resources.spvoltL);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.lt9, new DeviceLabelingInfo(uiresources.Resources.sptc, a =>
                {
                    a.SetName(uiresources.Resources.sptc);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.lt10, new DeviceLabelingInfo(uiresources.Resources.splthts30MM, a =>
                {
                    a.SetName(uiresources.Resources.splthts30MM);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.mt6, new DeviceLabelingInfo(uiresources.Resources.spicRThRTemp, a =>
                {
                    a.SetName(uiresources.Resources.spicRThRTemp);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.mt7, new DeviceLabelingInfo(uiresources.Resources.spicRtemp, a =>
                {
                    a.SetName(uiresources.Resources.spicRtemp);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc22, new DeviceLabelingInfo(uiresources.Resources.splthtsThermo, a =>
                {
                    // Chooses the name by the parity of the major revision: 4 gives the even text
                    // and 3 gives the odd text. In C#, -3 % 2 yields -1, which is not 0, so a
                    // negative odd value also takes the odd branch.
                    string spb = a.ModelInformation.Revision.Major % 2 == 0 ? uiresources.Resources.splthtsTempRevEven : uiresources.Resources.sphltsTempRevOdd;


                    a.SetName(spb);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc33, new DeviceLabelingInfo(uiresources.Resources.splthtsTemp, a =>
                {
                    a.SetName(uiresources.Resources.splthtsTemp);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc36, new DeviceLabelingInfo(uiresources.Resources.splthtsThermoC, a =>
                {
                    a.SetName(uiresources.Resources.splthtsThermoC);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc17, new DeviceLabelingInfo(uiresources.Resources.sppvTC, a =>
                {
                    a.SetName(uiresources.Resources.sppvTC);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc31, new DeviceLabelingInfo(uiresources.Resources.splthtsPairC, a =>
                {
                    a.SetName(uiresources.Resources.splthtsPairC);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc29, new DeviceLabelingInfo(uiresources.Resources.splthtsPrTemp, a =>
                {
                    a.SetName(uiresources.Resources.splthtsPrTemp);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc12, new DeviceLabelingInfo(uiresources.Resources.splthts30, a =>
                {
                    a.SetName(uiresources.Resources.splthts30);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc21, new DeviceLabelingInfo(uiresources.Resources.spclthts, a =>
                {
                    a.SetName(uiresources.Resources.spclthts);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.rc34, new DeviceLabelingInfo(uiresources.Resources.splthts30CM, a =>
                {
                    a.SetName(uiresources.Resources.splthts30CM);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.ut1, new DeviceLabelingInfo(uiresources.Resources.spltsThermoC, a =>
                {
                    a.SetName(uiresources.Resources.spltsThermoC);
                    return true;
                }));

            // Two models share namePrTempDevice but pass different format strings, so the same
            // range produces a different name on each model.
            labels.Add(VelleNix.Device.DeviceModel.rc13, new DeviceLabelingInfo(uiresources.Resources.spseriesCTemp, a => namePrTempDevice(a, uiresources.Resources.spprTempName1)));

            labels.Add(VelleNix.Device.DeviceModel.mt45, new DeviceLabelingInfo(uiresources.Resources.spSeriesC, a => namePrTempDevice(a, uiresources.Resources.spprTempName2)));

            labels.Add(VelleNix.Device.DeviceModel.rc4, new DeviceLabelingInfo(uiresources.Resources.splthtsTCs, a =>
                {
                    a.SetName(uiresources.Resources.splthtsTCs);
                    return true;
                }));

            // Four models reuse nameShockDevice with distinct format strings. Because that helper
            // always returns true, these entries always rename the device.
            labels.Add(VelleNix.Device.DeviceModel.rc7, new DeviceLabelingInfo(uiresources.Resources.spclass_Shock, a => nameShockDevice(a, uiresources.Resources.spshockName1)));

            labels.Add(VelleNix.Device.DeviceModel.rc32, new DeviceLabelingInfo(uiresources.Resources.splthtsShockC, a => nameShockDevice(a, uiresources.Resources.spshockName2)));

            labels.Add(VelleNix.Device.DeviceModel.il10, new DeviceLabelingInfo(uiresources.Resources.spclassShock, a => nameShockDevice(a, uiresources.Resources.spshockName3)));

            labels.Add(VelleNix.Device.DeviceModel.il12, new DeviceLabelingInfo(uiresources.Resources.spRhithtemp, a => nameShockDevice(a, uiresources.Resources.spshockName4)));

            // Both models share the subtype-dependent helper, so their names differ only through
            // channel count and the selected range.
            labels.Add(VelleNix.Device.DeviceModel.mt46, new DeviceLabelingInfo(uiresources.Resources.spPCBCh4, a => nameLegacyMultichannelVoltDevice(a)));

            labels.Add(VelleNix.Device.DeviceModel.mt47, new DeviceLabelingInfo(uiresources.Resources.spPowerm4, a => nameLegacyMultichannelVoltDevice(a)));

            // Only this model uses nameVoltDevice. Its entry string is the same sp25Volt text the
            // helper uses as the name prefix.
            labels.Add(VelleNix.Device.DeviceModel.mt48, new DeviceLabelingInfo(uiresources.Resources.sp25Volt, a => nameVoltDevice(a)));

            // Both models use the multichannel helper, so devices with the same range differ in
            // name only by the channel count written into it.
            labels.Add(VelleNix.Device.DeviceModel.mt49, new DeviceLabelingInfo(uiresources.Resources.spVmA2, a => nameMultichannelVoltDevice(a)));

            labels.Add(VelleNix.Device.DeviceModel.mt50, new DeviceLabelingInfo(uiresources.Resources.spVmA4, a => nameMultichannelVoltDevice(a)));

            // The last two entries are again fixed names that set the short name only.
            labels.Add(VelleNix.Device.DeviceModel.il26, new DeviceLabelingInfo(uiresources.Resources.spLTMv2, a =>
                {
                    a.SetName(uiresources.Resources.spLTMv2);
                    return true;
                }));

            labels.Add(VelleNix.Device.DeviceModel.il7, new DeviceLabelingInfo(uiresources.Resources.spiclassQML, a =>
                {
                    a.SetName(uiresources.Resources.spiclassQML);
                    return true;
                }));
        }
    }
}
