/*
 * Exposes named strings from the embedded resource LORRIRIA.Properties.StartDialogRes as static
 * properties. Each property hands its own key and the class-wide culture to one shared
 * ResourceManager, which is created on the first lookup and kept for the rest of the process.
 * Culture starts out null and can be set at any time. Nothing is cached per property, so a new
 * culture applies from the next read on.
 */
namespace LORRIRIA.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StartDialogRes {
        
        /// <summary>
        /// Filled on the first read of ResourceManager and never cleared here, so the base name and
        /// assembly chosen then stay in force for the life of the process.
        /// </summary>
        private static System.Resources.ResourceManager _resourceMan;
        
        /// <summary>
        /// Null until a caller sets Culture. Every GetString call in this class passes it
        /// unchanged, and in the standard ResourceManager lookup a null culture means the current
        /// thread's UI culture.
        /// </summary>
        private static System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((_resourceMan == null)) {
                    // The base name is the namespace plus the class name, and it must match the
                    // manifest name of the resources embedded in this class's assembly. Renaming
                    // the class or namespace without renaming the resource leaves every lookup
                    // without a resource set. The object is a CustomResourceManager, a
                    // ResourceManager subclass, so its own lookup behavior governs every property
                    // below.
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager("LORRIRIA.Properties.StartDialogRes", typeof(StartDialogRes).Assembly);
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
            // The field is static, so a new value affects every later read from this class on all
            // threads. It does not affect StatisticsRes, WCFRes or WirelessDiagRes, which each
            // keep their own culture field.
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        /// The key is a literal that matches the property name exactly. Renaming the property does
        /// not rename the key, and renaming the resource entry without editing this literal breaks
        /// the lookup.
        /// </summary>
        internal static string BattWarningText {
            get {
                return ResourceManager.GetString("BattWarningText", _resourceCulture);
            }
        }
        
        internal static string BattWarningTitle {
            get {
                return ResourceManager.GetString("BattWarningTitle", _resourceCulture);
            }
        }
        
        internal static string CallPhoneFormat {
            get {
                return ResourceManager.GetString("CallPhoneFormat", _resourceCulture);
            }
        }
        
        internal static string ChangeDeviceProps {
            get {
                return ResourceManager.GetString("ChangeDeviceProps", _resourceCulture);
            }
        }
        
        internal static string ConfirmStartFillMemory {
            get {
                return ResourceManager.GetString("ConfirmStartFillMemory", _resourceCulture);
            }
        }
        
        internal static string Days {
            get {
                return ResourceManager.GetString("Days", _resourceCulture);
            }
        }
        
        internal static string DeviceWillFillMemory {
            get {
                return ResourceManager.GetString("DeviceWillFillMemory", _resourceCulture);
            }
        }
        
        internal static string EnableWrap {
            get {
                return ResourceManager.GetString("EnableWrap", _resourceCulture);
            }
        }
        
        internal static string Hours {
            get {
                return ResourceManager.GetString("Hours", _resourceCulture);
            }
        }
        
        internal static string Logtime {
            get {
                return ResourceManager.GetString("Logtime", _resourceCulture);
            }
        }
        
        internal static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", _resourceCulture);
            }
        }
        
        internal static string Seconds {
            get {
                return ResourceManager.GetString("Seconds", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned as stored, with nothing substituted in this class; a caller that formats it
        /// must supply whatever arguments the stored text expects.
        /// </summary>
        internal static string StartDateDayLimitFormat {
            get {
                return ResourceManager.GetString("StartDateDayLimitFormat", _resourceCulture);
            }
        }
        
        internal static string StartDateTwoMinutes {
            get {
                return ResourceManager.GetString("StartDateTwoMinutes", _resourceCulture);
            }
        }
        
        internal static string StartDeviceTitle {
            get {
                return ResourceManager.GetString("StartDeviceTitle", _resourceCulture);
            }
        }
        
        internal static string StopReadingTooHighMessage {
            get {
                return ResourceManager.GetString("StopReadingTooHighMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Under the standard ResourceManager rules, a key missing from the requested culture falls
        /// back through its parent cultures to the neutral resources. The getter returns null if no
        /// level has the key.
        /// </summary>
        internal static string StopReadingTooHighTitle {
            get {
                return ResourceManager.GetString("StopReadingTooHighTitle", _resourceCulture);
            }
        }
    }
}
