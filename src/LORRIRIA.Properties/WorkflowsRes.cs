/*
 * Supplies localized workflow texts; each property fetches its key from the shared resource
 * manager with the culture in resourceCulture on every read.
 */
namespace LORRIRIA.Properties {
    internal partial class WorkflowsRes {
        
        internal static string ActionFailedDetailsFormat {
            get {
                return ResourceManager.GetString("ActionFailedDetailsFormat", resourceCulture);
            }
        }

        internal static string DeviceSerialTargetName {
            get {
                return ResourceManager.GetString("DeviceSerialTargetName", resourceCulture);
            }
        }

        /// <summary>
        /// The ForID and ShortNameForID entries are separate keys from DeviceSerialTargetName, so
        /// each can be translated on its own.
        /// </summary>
        internal static string DeviceSerialTargetNameForID {
            get {
                return ResourceManager.GetString("DeviceSerialTargetNameForID", resourceCulture);
            }
        }

        internal static string DeviceSerialTargetShortNameForID {
            get {
                return ResourceManager.GetString("DeviceSerialTargetShortNameForID", resourceCulture);
            }
        }

        internal static string WorkflowDescTriggerPropertyFormat {
            get {
                return ResourceManager.GetString("WorkflowDescTriggerPropertyFormat", resourceCulture);
            }
        }
    }
}
