namespace LORRIRIA.Properties
{
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LCDScreenshotDialogRes {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::ch.A(-1120489513), typeof(LCDScreenshotDialogRes).Assembly);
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

        internal static string CopyToClipboard {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489597), resourceCulture);
            }
        }

        internal static string Dwn {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489879), resourceCulture);
            }
        }

        internal static string EnableAutoRefresh {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489885), resourceCulture);
            }
        }

        internal static string EnableMultipleButtonPresses {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489909), resourceCulture);
            }
        }

        internal static string Esc {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489939), resourceCulture);
            }
        }

        internal static string F1 {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489945), resourceCulture);
            }
        }

        internal static string F2 {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489922), resourceCulture);
            }
        }

        internal static string F3 {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489975), resourceCulture);
            }
        }

        internal static string F4 {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489984), resourceCulture);
            }
        }

        internal static string LCDScreenshot {
            get {
                return ResourceManager.GetString(global::ch.A(-1120508351), resourceCulture);
            }
        }

        internal static string SendMultipleButtonCommand {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489957), resourceCulture);
            }
        }

        internal static string Up {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489733), resourceCulture);
            }
        }
    }
}
