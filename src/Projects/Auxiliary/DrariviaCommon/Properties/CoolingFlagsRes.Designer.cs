namespace LORRIRIA.Properties
{
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class CoolingFlagsRes {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::ch.A(-1120485692), typeof(CoolingFlagsRes).Assembly);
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

        internal static string ChangeDefaultCoolingFlagsTitle {
            get {
                return ResourceManager.GetString(global::ch.A(-1120485701), resourceCulture);
            }
        }

        internal static string ConfirmChangeDefaultCoolingFlags {
            get {
                return ResourceManager.GetString(global::ch.A(-1120485730), resourceCulture);
            }
        }

        internal static string DisplayFlags {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486025), resourceCulture);
            }
        }

        internal static string Flag {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486056), resourceCulture);
            }
        }

        internal static string FlagNamesEmpty {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486059), resourceCulture);
            }
        }

        internal static string FlagThresholdsMustBeDescending {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486088), resourceCulture);
            }
        }

        internal static string InvalidFlags {
            get {
                return ResourceManager.GetString(global::ch.A(-1120486113), resourceCulture);
            }
        }

        internal static string Rate {
            get {
                return ResourceManager.GetString(global::ch.A(-1120485920), resourceCulture);
            }
        }

        internal static string TempColumnFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120485891), resourceCulture);
            }
        }

        internal static string TimeElapsed {
            get {
                return ResourceManager.GetString(global::ch.A(-1120485950), resourceCulture);
            }
        }
    }
}
