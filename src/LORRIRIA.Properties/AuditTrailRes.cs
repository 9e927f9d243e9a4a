/*
 * Returns one localized string from the shared resource manager, looked up under its key in the
 * culture held in resourceCulture.
 */
namespace LORRIRIA.Properties {
    internal partial class AuditTrailRes {
        
        internal static string InitializedDownloadFormat {
            get {
                return ResourceManager.GetString("InitializedDownloadFormat", resourceCulture);
            }
        }
    }
}
