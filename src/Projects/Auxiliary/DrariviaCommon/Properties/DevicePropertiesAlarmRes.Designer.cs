namespace LORRIRIA.Properties
{
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class DevicePropertiesAlarmRes {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::ch.A(-1120485932), typeof(DevicePropertiesAlarmRes).Assembly);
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

        internal static string AlarmDelayNumFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486014), resourceCulture);
            }
        }

        internal static string AlarmDelayNumShortFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486292), resourceCulture);
            }
        }

        internal static string AlarmStatus {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486323), resourceCulture);
            }
        }

        internal static string AlarmWarning {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486305), resourceCulture);
            }
        }

        internal static string ClearAlarm {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486368), resourceCulture);
            }
        }

        internal static string ClearAlarmPB {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486349), resourceCulture);
            }
        }

        internal static string ClearAlarmWithPushbuttonColon {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486396), resourceCulture);
            }
        }

        internal static string ClearWarning {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486152), resourceCulture);
            }
        }

        internal static string CumulativeAlarmDelay {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486195), resourceCulture);
            }
        }

        internal static string CumulativeAlarmDelayDesc {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486186), resourceCulture);
            }
        }

        internal static string EnableAlarmSettings {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486217), resourceCulture);
            }
        }

        internal static string EnableAlarmSettingsColon {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486255), resourceCulture);
            }
        }

        internal static string UseCumulativeAlarmDelayColon {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492674), resourceCulture);
            }
        }

        internal static string Warn {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492717), resourceCulture);
            }
        }

        internal static string WarnHigh {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492756), resourceCulture);
            }
        }

        internal static string WarnLow {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492739), resourceCulture);
            }
        }
    }
}
