/*
 * Looks up two localized strings for the options screens by key in the shared resource manager,
 * using the culture in resourceCulture.
 */
namespace LORRIRIA.Properties {
    internal partial class OptionsRes {
        
        internal static string CannotCreateDeviceFromAddresses {
            get {
                return ResourceManager.GetString("CannotCreateDeviceFromAddresses", resourceCulture);
            }
        }

        internal static string NoAutoTestRecipientsSelected {
            get {
                return ResourceManager.GetString("NoAutoTestRecipientsSelected", resourceCulture);
            }
        }
    }
}
