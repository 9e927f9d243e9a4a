namespace LORRIRIA.Properties
{
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ExceptionsRes {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::ch.A(-1120492468), typeof(ExceptionsRes).Assembly);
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

        internal static string AtLeastOneKeyMustBeSpecified {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492511), resourceCulture);
            }
        }

        internal static string CannotAddChannel {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492542), resourceCulture);
            }
        }

        internal static string CannotHaveChildren {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492309), resourceCulture);
            }
        }

        internal static string CannotLockWithEmptyPassword {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492302), resourceCulture);
            }
        }

        internal static string CannotMixDirectoryTypes {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492332), resourceCulture);
            }
        }

        internal static string CollectionModified {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492366), resourceCulture);
            }
        }

        internal static string CommandTokenNotSupportedYet {
            get {
                return ResourceManager.GetString(global::ch.A(-1120492387), resourceCulture);
            }
        }

        internal static string DatasetChannelCombinationExistsInReport {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490625), resourceCulture);
            }
        }

        internal static string DatasetDoesNotMatch {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490707), resourceCulture);
            }
        }

        internal static string DatasetHasChangedForDatasetViewState {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490697), resourceCulture);
            }
        }

        internal static string DeviceNotSupportedFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490528), resourceCulture);
            }
        }

        internal static string EndDateMustBeLaterThanStartDate {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490559), resourceCulture);
            }
        }

        internal static string EnumeratorIndexOutOfRange {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490585), resourceCulture);
            }
        }

        internal static string FileNotCompatible {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490617), resourceCulture);
            }
        }

        internal static string HeaderCannotBeNull {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490897), resourceCulture);
            }
        }

        internal static string HighMustBeGreaterThanLow {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490890), resourceCulture);
            }
        }

        internal static string InvalidEnumeration {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490921), resourceCulture);
            }
        }

        internal static string InvalidFileName {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490946), resourceCulture);
            }
        }

        internal static string InvalidTokenIdentifierFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491004), resourceCulture);
            }
        }

        internal static string InvalidTokenLengthOnTokenFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490759), resourceCulture);
            }
        }

        internal static string MaximumValueMustBeHigherThanMinimumValue {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490785), resourceCulture);
            }
        }

        internal static string NoLoginScreenToDisplay {
            get {
                return ResourceManager.GetString(global::ch.A(-1120490868), resourceCulture);
            }
        }

        internal static string ParameterMustBeABoolean {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491157), resourceCulture);
            }
        }

        internal static string PropertyNameNotFound {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491191), resourceCulture);
            }
        }

        internal static string RecycleBinsCannotHaveSubfolders {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491182), resourceCulture);
            }
        }

        internal static string ReportAlreadyLocked {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491256), resourceCulture);
            }
        }

        internal static string ReportCollectionCannotHaveChildren {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491246), resourceCulture);
            }
        }

        internal static string TheEnumTypeIsNotSet {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491059), resourceCulture);
            }
        }

        internal static string TheReportIsNotLocked {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491049), resourceCulture);
            }
        }

        internal static string TheTargetMustBeOfTypeDevice {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491088), resourceCulture);
            }
        }

        internal static string TheTargetMustBeOfTypeString {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491118), resourceCulture);
            }
        }

        internal static string UnableToFindItem {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491404), resourceCulture);
            }
        }

        internal static string UnableToFindPoint {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491427), resourceCulture);
            }
        }

        internal static string UnableToFitPageContents {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491483), resourceCulture);
            }
        }

        internal static string UnableToRestoreAlarmCacheColon {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491517), resourceCulture);
            }
        }

        internal static string UnableToSaveAlarmCacheColon {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491290), resourceCulture);
            }
        }

        internal static string UnableToSaveAlarmLogColon {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491304), resourceCulture);
            }
        }

        internal static string UnableToSaveNotificationLogColon {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491336), resourceCulture);
            }
        }

        internal static string UnrecognizedFileFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120491375), resourceCulture);
            }
        }

        internal static string UnrecognizedReport {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489604), resourceCulture);
            }
        }

        internal static string UnrecognizedTypeFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489657), resourceCulture);
            }
        }

        internal static string UnsupportedFileFormatHEX {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489694), resourceCulture);
            }
        }

        internal static string ValueIsNotANumber {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489725), resourceCulture);
            }
        }

        internal static string ValueIsNotAValidNumber {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489493), resourceCulture);
            }
        }

        internal static string ValueMustBeBetweenFormat {
            get {
                return ResourceManager.GetString(global::ch.A(-1120489482), resourceCulture);
            }
        }
    }
}
