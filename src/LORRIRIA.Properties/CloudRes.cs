/*
 * Exposes localized strings for cloud messages as static read-only properties. Each one passes its
 * own key and the culture in resourceCulture to the shared resource manager.
 */
namespace LORRIRIA.Properties {
    internal partial class CloudRes {
        
        /// <summary>
        /// The key matches the property name; renaming one without the other makes GetString return
        /// null instead of failing.
        /// </summary>
        internal static string ArmedLoggersWereSkipped {
            get {
                return ResourceManager.GetString("ArmedLoggersWereSkipped", resourceCulture);
            }
        }

        internal static string BatchDevice {
            get {
                return ResourceManager.GetString("BatchDevice", resourceCulture);
            }
        }

        internal static string CannotConnectManualUpload {
            get {
                return ResourceManager.GetString("CannotConnectManualUpload", resourceCulture);
            }
        }

        /// <summary>
        /// Nothing is cached: every read queries the resource manager again, so a culture change
        /// shows on the next read.
        /// </summary>
        internal static string CloudAccountStatePropertyChangedFormat {
            get {
                return ResourceManager.GetString("CloudAccountStatePropertyChangedFormat", resourceCulture);
            }
        }

        internal static string CloudApiPropertyChangedFormat {
            get {
                return ResourceManager.GetString("CloudApiPropertyChangedFormat", resourceCulture);
            }
        }

        internal static string CloudLoginKeyPropertyChanged {
            get {
                return ResourceManager.GetString("CloudLoginKeyPropertyChanged", resourceCulture);
            }
        }

        internal static string CloudMaxLoggersCountPropertyChanged {
            get {
                return ResourceManager.GetString("CloudMaxLoggersCountPropertyChanged", resourceCulture);
            }
        }
    }
}
