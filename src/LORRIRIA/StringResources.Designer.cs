namespace LORRIRIA {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new MTControls.CustomResourceManager("LORRIRIA.StringResources", typeof(StringResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddDevices_CommandName {
            get {
                return ResourceManager.GetString("AddDevices_CommandName", resourceCulture);
            }
        }
        
        internal static string AddDevices_Description {
            get {
                return ResourceManager.GetString("AddDevices_Description", resourceCulture);
            }
        }
        
        internal static string AddDevices_FriendlyName {
            get {
                return ResourceManager.GetString("AddDevices_FriendlyName", resourceCulture);
            }
        }
        
        internal static string AddDevices_InputGestureText {
            get {
                return ResourceManager.GetString("AddDevices_InputGestureText", resourceCulture);
            }
        }
        
        internal static string ApplyEngineeringUnit_CommandName {
            get {
                return ResourceManager.GetString("ApplyEngineeringUnit_CommandName", resourceCulture);
            }
        }
        
        internal static string ApplyEngineeringUnit_FriendlyName {
            get {
                return ResourceManager.GetString("ApplyEngineeringUnit_FriendlyName", resourceCulture);
            }
        }
        
        internal static string ApplyEngineeringUnitIconPathLarge {
            get {
                return ResourceManager.GetString("ApplyEngineeringUnitIconPathLarge", resourceCulture);
            }
        }
        
        internal static string ApplyEngineeringUnitIconPathSmall {
            get {
                return ResourceManager.GetString("ApplyEngineeringUnitIconPathSmall", resourceCulture);
            }
        }
        
        internal static string ApplyEngineeringUnits_Description {
            get {
                return ResourceManager.GetString("ApplyEngineeringUnits_Description", resourceCulture);
            }
        }
        
        internal static string BatchStart_CommandName {
            get {
                return ResourceManager.GetString("BatchStart_CommandName", resourceCulture);
            }
        }
        
        internal static string BatchStart_Description {
            get {
                return ResourceManager.GetString("BatchStart_Description", resourceCulture);
            }
        }
        
        internal static string BatchStart_FriendlyName {
            get {
                return ResourceManager.GetString("BatchStart_FriendlyName", resourceCulture);
            }
        }
        
        internal static string BatchStart_InputGestureText {
            get {
                return ResourceManager.GetString("BatchStart_InputGestureText", resourceCulture);
            }
        }
        
        internal static string BatchStartIconLarge {
            get {
                return ResourceManager.GetString("BatchStartIconLarge", resourceCulture);
            }
        }
        
        internal static string BatchStartIconSmall {
            get {
                return ResourceManager.GetString("BatchStartIconSmall", resourceCulture);
            }
        }
        
        internal static string Claim_CommandName {
            get {
                return ResourceManager.GetString("Claim_CommandName", resourceCulture);
            }
        }
        
        internal static string Claim_Descripton {
            get {
                return ResourceManager.GetString("Claim_Descripton", resourceCulture);
            }
        }
        
        internal static string Claim_FriendlyName {
            get {
                return ResourceManager.GetString("Claim_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Claim_InputGestureText {
            get {
                return ResourceManager.GetString("Claim_InputGestureText", resourceCulture);
            }
        }
        
        internal static string ClaimIconLarge {
            get {
                return ResourceManager.GetString("ClaimIconLarge", resourceCulture);
            }
        }
        
        internal static string ClaimIconSmall {
            get {
                return ResourceManager.GetString("ClaimIconSmall", resourceCulture);
            }
        }
        
        internal static string CloudDefaultImagesPath {
            get {
                return ResourceManager.GetString("CloudDefaultImagesPath", resourceCulture);
            }
        }
        
        internal static string CustomStart_CommandName {
            get {
                return ResourceManager.GetString("CustomStart_CommandName", resourceCulture);
            }
        }
        
        internal static string CustomStart_Description {
            get {
                return ResourceManager.GetString("CustomStart_Description", resourceCulture);
            }
        }
        
        internal static string CustomStart_FriendlyName {
            get {
                return ResourceManager.GetString("CustomStart_FriendlyName", resourceCulture);
            }
        }
        
        internal static string CustomStart_InputGestureText {
            get {
                return ResourceManager.GetString("CustomStart_InputGestureText", resourceCulture);
            }
        }
        
        internal static string DefaultStart_CommandName {
            get {
                return ResourceManager.GetString("DefaultStart_CommandName", resourceCulture);
            }
        }
        
        internal static string DefaultStart_FriendlyName {
            get {
                return ResourceManager.GetString("DefaultStart_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Download_CommandName {
            get {
                return ResourceManager.GetString("Download_CommandName", resourceCulture);
            }
        }
        
        internal static string Download_Description {
            get {
                return ResourceManager.GetString("Download_Description", resourceCulture);
            }
        }
        
        internal static string Download_FriendlyName {
            get {
                return ResourceManager.GetString("Download_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Download_InputGestureText {
            get {
                return ResourceManager.GetString("Download_InputGestureText", resourceCulture);
            }
        }
        
        internal static string DownloadCloud_CommandName {
            get {
                return ResourceManager.GetString("DownloadCloud_CommandName", resourceCulture);
            }
        }
        
        internal static string DownloadCloud_Description {
            get {
                return ResourceManager.GetString("DownloadCloud_Description", resourceCulture);
            }
        }
        
        internal static string DownloadCloud_FriendlyName {
            get {
                return ResourceManager.GetString("DownloadCloud_FriendlyName", resourceCulture);
            }
        }
        
        internal static string DownloadCloud_InputGestureText {
            get {
                return ResourceManager.GetString("DownloadCloud_InputGestureText", resourceCulture);
            }
        }
        
        internal static string DownloadIconLarge {
            get {
                return ResourceManager.GetString("DownloadIconLarge", resourceCulture);
            }
        }
        
        internal static string DownloadIconSmall {
            get {
                return ResourceManager.GetString("DownloadIconSmall", resourceCulture);
            }
        }
        
        internal static string LCDScreenshot_CommandName {
            get {
                return ResourceManager.GetString("LCDScreenshot_CommandName", resourceCulture);
            }
        }
        
        internal static string LCDScreenshot_Description {
            get {
                return ResourceManager.GetString("LCDScreenshot_Description", resourceCulture);
            }
        }
        
        internal static string LCDScreenshot_FriendlyName {
            get {
                return ResourceManager.GetString("LCDScreenshot_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Locate_CommandName {
            get {
                return ResourceManager.GetString("Locate_CommandName", resourceCulture);
            }
        }
        
        internal static string Locate_Description {
            get {
                return ResourceManager.GetString("Locate_Description", resourceCulture);
            }
        }
        
        internal static string Locate_FriendlyName {
            get {
                return ResourceManager.GetString("Locate_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Locate_InputGestureText {
            get {
                return ResourceManager.GetString("Locate_InputGestureText", resourceCulture);
            }
        }
        
        internal static string LocateIconLarge {
            get {
                return ResourceManager.GetString("LocateIconLarge", resourceCulture);
            }
        }
        
        internal static string LocateIconSmall {
            get {
                return ResourceManager.GetString("LocateIconSmall", resourceCulture);
            }
        }
        
        internal static string PerformBatteryPassivationTest_CommandName {
            get {
                return ResourceManager.GetString("PerformBatteryPassivationTest_CommandName", resourceCulture);
            }
        }
        
        internal static string PerformBatteryPassivationTest_InformationText {
            get {
                return ResourceManager.GetString("PerformBatteryPassivationTest_InformationText", resourceCulture);
            }
        }
        
        internal static string ProgramSerialNumber_CommandName {
            get {
                return ResourceManager.GetString("ProgramSerialNumber_CommandName", resourceCulture);
            }
        }
        
        internal static string ProgramSerialNumber_Description {
            get {
                return ResourceManager.GetString("ProgramSerialNumber_Description", resourceCulture);
            }
        }
        
        internal static string ProgramSerialNumber_Name {
            get {
                return ResourceManager.GetString("ProgramSerialNumber_Name", resourceCulture);
            }
        }
        
        internal static string Properties_CommandName {
            get {
                return ResourceManager.GetString("Properties_CommandName", resourceCulture);
            }
        }
        
        internal static string Properties_Description {
            get {
                return ResourceManager.GetString("Properties_Description", resourceCulture);
            }
        }
        
        internal static string Properties_FriendlyName {
            get {
                return ResourceManager.GetString("Properties_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Properties_InputGestureText {
            get {
                return ResourceManager.GetString("Properties_InputGestureText", resourceCulture);
            }
        }
        
        internal static string PropertiesIconLarge {
            get {
                return ResourceManager.GetString("PropertiesIconLarge", resourceCulture);
            }
        }
        
        internal static string PropertiesIconSmall {
            get {
                return ResourceManager.GetString("PropertiesIconSmall", resourceCulture);
            }
        }
        
        internal static string QuickStart_CommandName {
            get {
                return ResourceManager.GetString("QuickStart_CommandName", resourceCulture);
            }
        }
        
        internal static string QuickStart_Description {
            get {
                return ResourceManager.GetString("QuickStart_Description", resourceCulture);
            }
        }
        
        internal static string QuickStart_FriendlyName {
            get {
                return ResourceManager.GetString("QuickStart_FriendlyName", resourceCulture);
            }
        }
        
        internal static string QuickStart_InputGestureText {
            get {
                return ResourceManager.GetString("QuickStart_InputGestureText", resourceCulture);
            }
        }
        
        internal static string QuickStartIconLarge {
            get {
                return ResourceManager.GetString("QuickStartIconLarge", resourceCulture);
            }
        }
        
        internal static string QuickStartIconSmall {
            get {
                return ResourceManager.GetString("QuickStartIconSmall", resourceCulture);
            }
        }
        
        internal static string RealtimeStart_CommandName {
            get {
                return ResourceManager.GetString("RealtimeStart_CommandName", resourceCulture);
            }
        }
        
        internal static string RealtimeStart_Description {
            get {
                return ResourceManager.GetString("RealtimeStart_Description", resourceCulture);
            }
        }
        
        internal static string RealtimeStart_FriendlyName {
            get {
                return ResourceManager.GetString("RealtimeStart_FriendlyName", resourceCulture);
            }
        }
        
        internal static string RealtimeStart_InputGestureText {
            get {
                return ResourceManager.GetString("RealtimeStart_InputGestureText", resourceCulture);
            }
        }
        
        internal static string RealtimeStartIconLarge {
            get {
                return ResourceManager.GetString("RealtimeStartIconLarge", resourceCulture);
            }
        }
        
        internal static string RealtimeStartIconSmall {
            get {
                return ResourceManager.GetString("RealtimeStartIconSmall", resourceCulture);
            }
        }
        
        internal static string Release_CommandName {
            get {
                return ResourceManager.GetString("Release_CommandName", resourceCulture);
            }
        }
        
        internal static string Release_Description {
            get {
                return ResourceManager.GetString("Release_Description", resourceCulture);
            }
        }
        
        internal static string Release_FriendlyName {
            get {
                return ResourceManager.GetString("Release_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Release_InputGestureText {
            get {
                return ResourceManager.GetString("Release_InputGestureText", resourceCulture);
            }
        }
        
        internal static string ReleaseIconLarge {
            get {
                return ResourceManager.GetString("ReleaseIconLarge", resourceCulture);
            }
        }
        
        internal static string ReleaseIconSmall {
            get {
                return ResourceManager.GetString("ReleaseIconSmall", resourceCulture);
            }
        }
        
        internal static string RemoveCloudDevices_CommandName {
            get {
                return ResourceManager.GetString("RemoveCloudDevices_CommandName", resourceCulture);
            }
        }
        
        internal static string RemoveCloudDevices_Description {
            get {
                return ResourceManager.GetString("RemoveCloudDevices_Description", resourceCulture);
            }
        }
        
        internal static string RemoveCloudDevices_FriendlyName {
            get {
                return ResourceManager.GetString("RemoveCloudDevices_FriendlyName", resourceCulture);
            }
        }
        
        internal static string RemoveCloudDevices_InputGestureText {
            get {
                return ResourceManager.GetString("RemoveCloudDevices_InputGestureText", resourceCulture);
            }
        }
        
        internal static string Reset_CommandName {
            get {
                return ResourceManager.GetString("Reset_CommandName", resourceCulture);
            }
        }
        
        internal static string Reset_Description {
            get {
                return ResourceManager.GetString("Reset_Description", resourceCulture);
            }
        }
        
        internal static string Reset_FriendlyName {
            get {
                return ResourceManager.GetString("Reset_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Reset_InputGestureText {
            get {
                return ResourceManager.GetString("Reset_InputGestureText", resourceCulture);
            }
        }
        
        internal static string ResetIconLarge {
            get {
                return ResourceManager.GetString("ResetIconLarge", resourceCulture);
            }
        }
        
        internal static string ResetIconSmall {
            get {
                return ResourceManager.GetString("ResetIconSmall", resourceCulture);
            }
        }
        
        internal static string StartIconPathLarge {
            get {
                return ResourceManager.GetString("StartIconPathLarge", resourceCulture);
            }
        }
        
        internal static string StartIconPathSmall {
            get {
                return ResourceManager.GetString("StartIconPathSmall", resourceCulture);
            }
        }
        
        internal static string Stop_CommandName {
            get {
                return ResourceManager.GetString("Stop_CommandName", resourceCulture);
            }
        }
        
        internal static string Stop_Description {
            get {
                return ResourceManager.GetString("Stop_Description", resourceCulture);
            }
        }
        
        internal static string Stop_FriendlyName {
            get {
                return ResourceManager.GetString("Stop_FriendlyName", resourceCulture);
            }
        }
        
        internal static string Stop_InputGestureText {
            get {
                return ResourceManager.GetString("Stop_InputGestureText", resourceCulture);
            }
        }
        
        internal static string StopIconPathLarge {
            get {
                return ResourceManager.GetString("StopIconPathLarge", resourceCulture);
            }
        }
        
        internal static string StopIconPathSmall {
            get {
                return ResourceManager.GetString("StopIconPathSmall", resourceCulture);
            }
        }
        
        internal static string UpdateFirmwareManual {
            get {
                return ResourceManager.GetString("UpdateFirmwareManual", resourceCulture);
            }
        }
        
        internal static string UpdateFirmwareManual_CommandName {
            get {
                return ResourceManager.GetString("UpdateFirmwareManual_CommandName", resourceCulture);
            }
        }
        
        internal static string UpdateFirmwareManual_FriendlyName {
            get {
                return ResourceManager.GetString("UpdateFirmwareManual_FriendlyName", resourceCulture);
            }
        }
        
        internal static string UpdatePressureCoefficients_CommandName {
            get {
                return ResourceManager.GetString("UpdatePressureCoefficients_CommandName", resourceCulture);
            }
        }
        
        internal static string UpdatePressureCoefficients_InformationText {
            get {
                return ResourceManager.GetString("UpdatePressureCoefficients_InformationText", resourceCulture);
            }
        }
        
        internal static string ViewCloudData_CommandName {
            get {
                return ResourceManager.GetString("ViewCloudData_CommandName", resourceCulture);
            }
        }
        
        internal static string ViewCloudData_Description {
            get {
                return ResourceManager.GetString("ViewCloudData_Description", resourceCulture);
            }
        }
        
        internal static string ViewCloudData_FriendlyName {
            get {
                return ResourceManager.GetString("ViewCloudData_FriendlyName", resourceCulture);
            }
        }
        
        internal static string ViewCloudData_InputGestureText {
            get {
                return ResourceManager.GetString("ViewCloudData_InputGestureText", resourceCulture);
            }
        }
        
        internal static string ZeroAir_CommandName {
            get {
                return ResourceManager.GetString("ZeroAir_CommandName", resourceCulture);
            }
        }
        
        internal static string ZeroAir_InformationText {
            get {
                return ResourceManager.GetString("ZeroAir_InformationText", resourceCulture);
            }
        }
        
        internal static string ZeroCO2_CommandName {
            get {
                return ResourceManager.GetString("ZeroCO2_CommandName", resourceCulture);
            }
        }
        
        internal static string ZeroCO2_InformationText {
            get {
                return ResourceManager.GetString("ZeroCO2_InformationText", resourceCulture);
            }
        }
    }
}
