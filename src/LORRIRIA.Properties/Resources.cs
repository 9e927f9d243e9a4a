/*
 * Exposes localized strings used across the application as static read-only properties. Each one
 * calls GetString on the shared resource manager with its own key and the culture held in
 * resourceCulture. No value is stored here, so each read asks the resource manager again and sees
 * the current culture setting. A key the resources lack yields null rather than an exception.
 */
namespace LORRIRIA.Properties {
    internal partial class Resources {
        
        /// <summary>
        /// Key and property names match throughout this class; renaming only one side makes the
        /// lookup find nothing and return null without an error.
        /// </summary>
        internal static string MultipleDeviceErrorFormat {
            get {
                return ResourceManager.GetString("MultipleDeviceErrorFormat", resourceCulture);
            }
        }

        /// <summary>
        /// When resourceCulture is null, GetString resolves against the calling thread's current UI
        /// culture, so the language follows that thread.
        /// </summary>
        internal static string CannotDownloadDeviceAlreadyRunning {
            get {
                return ResourceManager.GetString("CannotDownloadDeviceAlreadyRunning", resourceCulture);
            }
        }

        /// <summary>
        /// A culture lacking this entry falls back through its parent cultures to the neutral
        /// resources before null is returned.
        /// </summary>
        internal static string UnableToDownloadFromDevices {
            get {
                return ResourceManager.GetString("UnableToDownloadFromDevices", resourceCulture);
            }
        }

        /// <summary>
        /// If the entry stored under the key is not a string, GetString throws instead of
        /// converting it.
        /// </summary>
        internal static string DeviceNoStopped {
            get {
                return ResourceManager.GetString("DeviceNoStopped", resourceCulture);
            }
        }

        internal static string AIncorrectPasswordHasBeenProvided {
            get {
                return ResourceManager.GetString("AIncorrectPasswordHasBeenProvided", resourceCulture);
            }
        }

        /// <summary>
        /// The text is returned as stored, so whatever separators it uses reach the caller
        /// unchanged.
        /// </summary>
        internal static string ExcelWorkbookFilter {
            get {
                return ResourceManager.GetString("ExcelWorkbookFilter", resourceCulture);
            }
        }

        /// <summary>
        /// The text comes back exactly as stored; nothing here trims, joins or formats it.
        /// </summary>
        internal static string NoDeviceToConfigureAlarms {
            get {
                return ResourceManager.GetString("NoDeviceToConfigureAlarms", resourceCulture);
            }
        }

        internal static string ThereAreNoComplexConditionsToConfigure {
            get {
                return ResourceManager.GetString("ThereAreNoComplexConditionsToConfigure", resourceCulture);
            }
        }

        /// <summary>
        /// The key is matched as a whole string, however long.
        /// </summary>
        internal static string SimpleAlarmsCanBeConfiguredUsingTheAlarmsValuesColumnOfTheUnitsView {
            get {
                return ResourceManager.GetString("SimpleAlarmsCanBeConfiguredUsingTheAlarmsValuesColumnOfTheUnitsView", resourceCulture);
            }
        }

        internal static string NoAlarmsConditionsAvailable {
            get {
                return ResourceManager.GetString("NoAlarmsConditionsAvailable", resourceCulture);
            }
        }

        /// <summary>
        /// The properties are static, so any code in the assembly can read them without an
        /// instance; internal access keeps them out of other assemblies.
        /// </summary>
        internal static string DeviceMustBeStoppedToConfigureUnitAlarms {
            get {
                return ResourceManager.GetString("DeviceMustBeStoppedToConfigureUnitAlarms", resourceCulture);
            }
        }

        internal static string UnitAlarmsCaption {
            get {
                return ResourceManager.GetString("UnitAlarmsCaption", resourceCulture);
            }
        }

        /// <summary>
        /// The hint entries that follow, for open, save, save as, print, preview, close and help,
        /// are separate keys, each fetched on its own.
        /// </summary>
        internal static string OpenHint {
            get {
                return ResourceManager.GetString("OpenHint", resourceCulture);
            }
        }

        internal static string SaveHint {
            get {
                return ResourceManager.GetString("SaveHint", resourceCulture);
            }
        }

        internal static string SaveAsHint {
            get {
                return ResourceManager.GetString("SaveAsHint", resourceCulture);
            }
        }

        internal static string PrintHint {
            get {
                return ResourceManager.GetString("PrintHint", resourceCulture);
            }
        }

        internal static string PrintPreviewHint {
            get {
                return ResourceManager.GetString("PrintPreviewHint", resourceCulture);
            }
        }

        internal static string CloseHint {
            get {
                return ResourceManager.GetString("CloseHint", resourceCulture);
            }
        }

        internal static string HelpHint {
            get {
                return ResourceManager.GetString("HelpHint", resourceCulture);
            }
        }

        /// <summary>
        /// Like every property here, a Format entry comes back as raw text; filling any
        /// placeholders is left to the caller.
        /// </summary>
        internal static string ClickCancelToOperationStopFormat {
            get {
                return ResourceManager.GetString("ClickCancelToOperationStopFormat", resourceCulture);
            }
        }

        internal static string PassivationTest {
            get {
                return ResourceManager.GetString("PassivationTest", resourceCulture);
            }
        }

        /// <summary>
        /// Space and SpaceCap are two distinct keys resolved independently, so they may hold
        /// different text.
        /// </summary>
        internal static string Space {
            get {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }

        /// <summary>
        /// DownloadWhileRunningPrompt and DownloadWhileRunning each name their own entry; neither
        /// is built from the other.
        /// </summary>
        internal static string DownloadWhileRunningPrompt {
            get {
                return ResourceManager.GetString("DownloadWhileRunningPrompt", resourceCulture);
            }
        }

        internal static string DownloadWhileRunning {
            get {
                return ResourceManager.GetString("DownloadWhileRunning", resourceCulture);
            }
        }

        internal static string AllFilesFileFilter {
            get {
                return ResourceManager.GetString("AllFilesFileFilter", resourceCulture);
            }
        }

        internal static string LessThanTest {
            get {
                return ResourceManager.GetString("LessThanTest", resourceCulture);
            }
        }

        /// <summary>
        /// The day, hour, minute, second and millisecond span texts are five separate entries, one
        /// per unit.
        /// </summary>
        internal static string DaySpanFormatString {
            get {
                return ResourceManager.GetString("DaySpanFormatString", resourceCulture);
            }
        }

        internal static string HourSpanFormatString {
            get {
                return ResourceManager.GetString("HourSpanFormatString", resourceCulture);
            }
        }

        internal static string MinuteSpanFormatString {
            get {
                return ResourceManager.GetString("MinuteSpanFormatString", resourceCulture);
            }
        }

        internal static string SecondSpanFormatString {
            get {
                return ResourceManager.GetString("SecondSpanFormatString", resourceCulture);
            }
        }

        /// <summary>
        /// No unit conversion happens here; these properties only return text.
        /// </summary>
        internal static string MillisecondSpanFormatString {
            get {
                return ResourceManager.GetString("MillisecondSpanFormatString", resourceCulture);
            }
        }

        internal static string UserProfileDevice {
            get {
                return ResourceManager.GetString("UserProfileDevice", resourceCulture);
            }
        }

        /// <summary>
        /// LowBatteryAlarmFormat and LowBatteryAlarm are separate entries, so changing one
        /// translation leaves the other as it was.
        /// </summary>
        internal static string LowBatteryAlarmFormat {
            get {
                return ResourceManager.GetString("LowBatteryAlarmFormat", resourceCulture);
            }
        }

        internal static string LowBatteryAlarm {
            get {
                return ResourceManager.GetString("LowBatteryAlarm", resourceCulture);
            }
        }

        internal static string InternalLimitAudioAlarmFormat {
            get {
                return ResourceManager.GetString("InternalLimitAudioAlarmFormat", resourceCulture);
            }
        }

        internal static string InternalSensorLimitAlarm {
            get {
                return ResourceManager.GetString("InternalSensorLimitAlarm", resourceCulture);
            }
        }

        internal static string DownloadStoppedFormat {
            get {
                return ResourceManager.GetString("DownloadStoppedFormat", resourceCulture);
            }
        }

        internal static string DownloadStoppedHeader {
            get {
                return ResourceManager.GetString("DownloadStoppedHeader", resourceCulture);
            }
        }

        internal static string NoValuesInSet {
            get {
                return ResourceManager.GetString("NoValuesInSet", resourceCulture);
            }
        }

        /// <summary>
        /// The lookup is case-sensitive unless the resource manager's IgnoreCase is set, so this
        /// key's lowercase first letter must match the resources exactly.
        /// </summary>
        internal static string testRunResults {
            get {
                return ResourceManager.GetString("testRunResults", resourceCulture);
            }
        }

        /// <summary>
        /// VendorId and ProductId read their own keys on each access; no value is kept between
        /// reads.
        /// </summary>
        internal static string VendorId {
            get {
                return ResourceManager.GetString("VendorId", resourceCulture);
            }
        }

        internal static string ProductId {
            get {
                return ResourceManager.GetString("ProductId", resourceCulture);
            }
        }

        /// <summary>
        /// The warning, title and message for saving coefficients are three separate entries,
        /// fetched one at a time.
        /// </summary>
        internal static string SoftwareCalibrationWarning {
            get {
                return ResourceManager.GetString("SoftwareCalibrationWarning", resourceCulture);
            }
        }

        internal static string SaveCoefficientsTitle {
            get {
                return ResourceManager.GetString("SaveCoefficientsTitle", resourceCulture);
            }
        }

        internal static string SavingCoefficientsMessage {
            get {
                return ResourceManager.GetString("SavingCoefficientsMessage", resourceCulture);
            }
        }

        internal static string SpaceCap {
            get {
                return ResourceManager.GetString("SpaceCap", resourceCulture);
            }
        }

        /// <summary>
        /// ValueLabelFormat and LineNameWithValueFormat are independent keys; each read returns the
        /// current culture's text for its own key.
        /// </summary>
        internal static string ValueLabelFormat {
            get {
                return ResourceManager.GetString("ValueLabelFormat", resourceCulture);
            }
        }

        /// <summary>
        /// Reading any property here needs the neutral resources to be present; without them,
        /// GetString throws a MissingManifestResourceException.
        /// </summary>
        internal static string LineNameWithValueFormat {
            get {
                return ResourceManager.GetString("LineNameWithValueFormat", resourceCulture);
            }
        }
    }
}
