namespace LORRIRIA.Properties
{
    using System.Reflection;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal class DevicePropertiesDiagnosticsRes
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::ch.A(-1120492789), typeof(DevicePropertiesDiagnosticsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AdcErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492545), resourceCulture);
            }
        }

        internal static string AwakeTime {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492605), resourceCulture);
            }
        }

        internal static string BootCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492589), resourceCulture);
            }
        }

        internal static string BuildRevision {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492637), resourceCulture);
            }
        }

        internal static string ChargerErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492617), resourceCulture);
            }
        }

        internal static string CoefficientsNonZero {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492641), resourceCulture);
            }
        }

        internal static string CoefficientsZero {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492935), resourceCulture);
            }
        }

        internal static string ConfigInfo {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492978), resourceCulture);
            }
        }

        internal static string EepromErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492975), resourceCulture);
            }
        }

        internal static string FlashErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493018), resourceCulture);
            }
        }

        internal static string GasGaugeErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493044), resourceCulture);
            }
        }

        internal static string GenericErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493033), resourceCulture);
            }
        }

        internal static string HighGErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492801), resourceCulture);
            }
        }

        internal static string HWRevision {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492859), resourceCulture);
            }
        }

        internal static string LowGErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492844), resourceCulture);
            }
        }

        internal static string ModelInfo {
            get {
                return ResourceManager.GetString(global::ch.A(-1120529420), resourceCulture);
            }
        }

        internal static string PressureErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492869), resourceCulture);
            }
        }

        internal static string RtcErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492926), resourceCulture);
            }
        }

        internal static string SensorInitErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492906), resourceCulture);
            }
        }

        internal static string TempRHErrorCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493197), resourceCulture);
            }
        }

        internal static string UpTime {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493224), resourceCulture);
            }
        }
    }
}
