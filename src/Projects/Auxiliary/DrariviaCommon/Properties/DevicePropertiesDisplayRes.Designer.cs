namespace LORRIRIA.Properties
{
    using System.Reflection;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class DevicePropertiesDisplayRes
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::ch.A(-1120493225), typeof(DevicePropertiesDisplayRes).Assembly);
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

        internal static string BacklightMode {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493305), resourceCulture);
            }
        }

        internal static string Channelsize {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493077), resourceCulture);
            }
        }

        internal static string DisplayAutoOff {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493059), resourceCulture);
            }
        }

        internal static string DisplayMode {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493120), resourceCulture);
            }
        }

        internal static string DisplayTimeoutNumFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493102), resourceCulture);
            }
        }

        internal static string DisplayUpdateInterval {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493136), resourceCulture);
            }
        }

        internal static string EnableBuzzer {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493156), resourceCulture);
            }
        }

        internal static string EnableLEDs {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493471), resourceCulture);
            }
        }

        internal static string PixelMode {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493456), resourceCulture);
            }
        }

        internal static string UpdateMode {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493504), resourceCulture);
            }
        }
    }
}
