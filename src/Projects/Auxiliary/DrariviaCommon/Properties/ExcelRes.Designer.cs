namespace LORRIRIA.Properties
{
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ExcelRes {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::ch.A(-1120493485), typeof(ExcelRes).Assembly);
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

        internal static string ChartTabFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493519), resourceCulture);
            }
        }

        internal static string ColumnCountMismatchFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493564), resourceCulture);
            }
        }

        internal static string DataExportToProgramNotImplemented {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493340), resourceCulture);
            }
        }

        internal static string DataTabFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493348), resourceCulture);
            }
        }

        internal static string DeviceCalibrationDateOutOfRangeOrBadFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493408), resourceCulture);
            }
        }

        internal static string DeviceSettingsReadErrorFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120493421), resourceCulture);
            }
        }

        internal static string ExportedData {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491657), resourceCulture);
            }
        }

        internal static string FileHasNoReadings {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491688), resourceCulture);
            }
        }

        internal static string FileHasNoReadingsOrBadFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491744), resourceCulture);
            }
        }

        internal static string FileSavedOutdatedOrBadFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491771), resourceCulture);
            }
        }

        internal static string FileWasResavedInExcelOrBadFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491546), resourceCulture);
            }
        }

        internal static string InvalidAlarmSettings {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491553), resourceCulture);
            }
        }

        internal static string InvalidCalibrationForChannelFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491592), resourceCulture);
            }
        }

        internal static string InvalidDatasetReadingCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491629), resourceCulture);
            }
        }

        internal static string InvalidEngineeringUnit {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491918), resourceCulture);
            }
        }

        internal static string InvalidStatusReadingChannelFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491951), resourceCulture);
            }
        }

        internal static string InvalidTimestampReadingFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492023), resourceCulture);
            }
        }

        internal static string InvalidTriggerCount {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491795), resourceCulture);
            }
        }

        internal static string InvalidTriggerSettings {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491785), resourceCulture);
            }
        }

        internal static string InvalidValueReadingChannelFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491822), resourceCulture);
            }
        }

        internal static string MissingEndSeparatorFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491893), resourceCulture);
            }
        }

        internal static string MissingSectionStartSeparator {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492181), resourceCulture);
            }
        }

        internal static string ReadingErrorFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492212), resourceCulture);
            }
        }

        internal static string UnableToOpenExcelNotInstalled {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492201), resourceCulture);
            }
        }

        internal static string UnrecognizedDeviceConfiguration {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492277), resourceCulture);
            }
        }

        internal static string UnrecognizedFileSectionFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492063), resourceCulture);
            }
        }

        internal static string UnrecognizedReadingRate {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492091), resourceCulture);
            }
        }

        internal static string UnrecognizedRTDType {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492125), resourceCulture);
            }
        }

        internal static string UnrecognizedThermocoupleType {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492147), resourceCulture);
            }
        }

        internal static string UnrecognizedTriggerMode {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492434), resourceCulture);
            }
        }
    }
}
