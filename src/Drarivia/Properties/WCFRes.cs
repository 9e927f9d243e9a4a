/*
 * Exposes the strings of the embedded resource LORRIRIA.Properties.WCFRes as static properties.
 * Each property looks up its own literal key through one ResourceManager created on first use,
 * with a culture that is shared across the class and can be set at any time.
 */
namespace LORRIRIA.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class WCFRes {
        
        /// <summary>
        /// Cached manager: the first read creates it, and every later read of any property here
        /// reuses it.
        /// </summary>
        private static System.Resources.ResourceManager _resourceMan;
        
        private static System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((_resourceMan == null)) {
                    // Looks in the assembly holding WCFRes for resources under this base name. If
                    // this name and the embedded resource drift apart, every property here stops
                    // finding its text.
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager("LORRIRIA.Properties.WCFRes", typeof(WCFRes).Assembly);
                    _resourceMan = temp;
                }
                return _resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            // Affects only this class; the other resource classes keep separate culture fields and
            // must be set on their own.
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Entries ending in Format are returned untouched, and filling any placeholders is left to
        /// the caller.
        /// </summary>
        internal static string CommunicationLostFormat {
            get {
                return ResourceManager.GetString("CommunicationLostFormat", _resourceCulture);
            }
        }
        
        internal static string NoRealTimeDataFormat {
            get {
                return ResourceManager.GetString("NoRealTimeDataFormat", _resourceCulture);
            }
        }
        
        internal static string NotAuthenticated {
            get {
                return ResourceManager.GetString("NotAuthenticated", _resourceCulture);
            }
        }
        
        internal static string NotConnectedFormat {
            get {
                return ResourceManager.GetString("NotConnectedFormat", _resourceCulture);
            }
        }
        
        internal static string OfflineFormat {
            get {
                return ResourceManager.GetString("OfflineFormat", _resourceCulture);
            }
        }
        
        internal static string ProblemStarting {
            get {
                return ResourceManager.GetString("ProblemStarting", _resourceCulture);
            }
        }
        
        internal static string SettingsInvalid {
            get {
                return ResourceManager.GetString("SettingsInvalid", _resourceCulture);
            }
        }
        
        internal static string UserRequestFormat {
            get {
                return ResourceManager.GetString("UserRequestFormat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// NotAuthenticated and WrongCredentials are separate keys, so each must exist in the
        /// resources for its own property to return text.
        /// </summary>
        internal static string WrongCredentials {
            get {
                return ResourceManager.GetString("WrongCredentials", _resourceCulture);
            }
        }
    }
}
