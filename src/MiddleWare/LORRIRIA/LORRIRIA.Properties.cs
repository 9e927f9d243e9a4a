/*
 * Exposes localized UI strings for three areas through static read-only properties, and each
 * property asks a class-wide ResourceManager for one named entry. Each class builds its own
 * manager on first use and keeps it in a static field for every later read. That manager is an
 * MTControls.CustomResourceManager whose base name comes from StringTable.Get and which is given
 * the assembly that declares the class. Every property also gets its lookup key from
 * StringTable.Get and passes the class's static culture field, which stays null until Culture is
 * assigned. Nothing is cached per string, so each read repeats the lookup with whatever culture is
 * set at that moment.
 */
namespace LORRIRIA.Properties {
    /// <summary>
    /// Every member is static and all state lives in the two fields below, so callers reach the
    /// strings through the type name, never through an instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LineManagementRes {
        
        /// <summary>
        /// Stays null until the first read of ResourceManager, whether that read is direct or comes
        /// through any string property. From then on it holds the single manager that every lookup
        /// in this class goes through, and nothing in this class sets it back to null.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Passed as the culture argument to every GetString call in this class. It starts null and
        /// changes only through the Culture setter. It is a separate field from the identically
        /// named fields in MathChannelRes and OptionsRes.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals compares identity only, so this test depends on nothing except
                // whether the field has already been assigned.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name is whatever StringTable.Get returns for this key. Resources
                    // are located relative to the assembly that declares LineManagementRes, so
                    // moving the class to another assembly changes where lookups are rooted.
                    global::System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::StringTable.Get(-1120489742), typeof(LineManagementRes).Assembly);
                    // Storing the manager only after its constructor has returned means a throwing
                    // constructor leaves the field null. The next read then retries instead of
                    // keeping a partly built object.
                    resourceMan = temp;
                }
                // Every later call returns this same instance, so all string properties below
                // share one manager and whatever it has already loaded.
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
                // Returns null until a value is set. In that case lookups receive a null culture
                // and the manager's own default decides which culture is used.
                return resourceCulture;
            }
            set {
                // The field is static, so the value applies to every thread and to every later
                // property read in this class. It does not apply to MathChannelRes or OptionsRes,
                // which keep their own culture fields. Strings that callers have already read are
                // not refreshed.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Like every property below, this one reads ResourceManager first. Whichever string
        /// property is read first therefore creates the manager, and the properties have no
        /// required order.
        /// </summary>
        internal static string AddTimeMarker {
            get {
                // The key comes from StringTable.Get on each read and nothing is stored. Two reads
                // separated by a Culture change can therefore return text in different cultures.
                return ResourceManager.GetString(global::StringTable.Get(-1120489813), resourceCulture);
            }
        }
        
        internal static string AllowDraggingOnGraphs {
            get {
                // The manager's result is returned exactly as given. This getter does no trimming,
                // formatting or substitution, so any change to the displayed text belongs in the
                // resource entry.
                return ResourceManager.GetString(global::StringTable.Get(-1120489793), resourceCulture);
            }
        }
        
        /// <summary>
        /// Resolved by this class's manager, not by MathChannelRes's, even though both classes
        /// expose average-related text. Assigning MathChannelRes.Culture has no effect on this
        /// lookup.
        /// </summary>
        internal static string AverageDefaultLabel {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120489829), resourceCulture);
            }
        }
        
        internal static string DisplayLabelsOnGraphs {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490139), resourceCulture);
            }
        }
        
        internal static string DisplayLine {
            get {
                // Each property names its entry through its own StringTable.Get call. Adding a
                // property means choosing the key that matches an existing entry, because a key
                // with no matching entry gets whatever the manager returns for a missing name.
                return ResourceManager.GetString(global::StringTable.Get(-1120490175), resourceCulture);
            }
        }
        
        internal static string DisplayMarkers {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490157), resourceCulture);
            }
        }
        
        internal static string DisplayTimeOnLabels {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490202), resourceCulture);
            }
        }
        
        internal static string FixedValueLineDesc {
            get {
                // The description and the name below are fetched by separate calls with separate
                // keys. A caller that reads one, reassigns Culture and then reads the other can
                // get them in different cultures.
                return ResourceManager.GetString(global::StringTable.Get(-1120490240), resourceCulture);
            }
        }
        
        internal static string FixedValueLineName {
            get {
                // Independent of FixedValueLineDesc. Changing one entry in the resources leaves
                // the other as it was.
                return ResourceManager.GetString(global::StringTable.Get(-1120490005), resourceCulture);
            }
        }
        
        internal static string LabelPosition {
            get {
                // A separate resource entry from LabelPositionColon, not a base that the colon
                // form is built from.
                return ResourceManager.GetString(global::StringTable.Get(-1120489998), resourceCulture);
            }
        }
        
        internal static string LabelPositionColon {
            get {
                // Stored as its own entry rather than being LabelPosition with a colon appended,
                // so each form can be translated and punctuated separately.
                return ResourceManager.GetString(global::StringTable.Get(-1120490042), resourceCulture);
            }
        }
        
        internal static string LineProperties {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490079), resourceCulture);
            }
        }
        
        internal static string ManageLinesTitleFormat {
            get {
                // Returned as stored. No formatting happens here, so any placeholders in the text
                // are left for the caller to fill in.
                return ResourceManager.GetString(global::StringTable.Get(-1120490060), resourceCulture);
            }
        }
        
        internal static string ManageTimeMarkersTitleFormat {
            get {
                // Like the other title text, this is fetched on every read. A caller that holds on
                // to the returned string keeps the culture that applied when it was read.
                return ResourceManager.GetString(global::StringTable.Get(-1120490093), resourceCulture);
            }
        }
        
        internal static string MarkersColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490380), resourceCulture);
            }
        }
        
        internal static string MaximumDefaultLabel {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490407), resourceCulture);
            }
        }
        
        internal static string MeanKineticTemperatureDefaultLabel {
            get {
                // The lookup uses only this class's resourceCulture. The current thread's culture
                // matters only through the manager's own handling of a null culture.
                return ResourceManager.GetString(global::StringTable.Get(-1120490461), resourceCulture);
            }
        }
        
        internal static string MinimumDefaultLabel {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490470), resourceCulture);
            }
        }
        
        internal static string NoLinesAdded {
            get {
                // If the manager finds no entry for this key, its result is handed back unchanged.
                // This getter adds no fallback text of its own.
                return ResourceManager.GetString(global::StringTable.Get(-1120490268), resourceCulture);
            }
        }
        
        internal static string NoLineSelected {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490295), resourceCulture);
            }
        }
        
        internal static string NoMarkerSelected {
            get {
                // Each access takes the same path: the lazy manager check, a key from
                // StringTable.Get, then GetString with the class culture. This repeats on every
                // read because no result is cached.
                return ResourceManager.GetString(global::StringTable.Get(-1120490276), resourceCulture);
            }
        }
        
        internal static string NoTimeMarkersAdded {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490331), resourceCulture);
            }
        }
        
        internal static string TimeMarkerCollectionDefaultText {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120490356), resourceCulture);
            }
        }
        
        internal static string TimeMarkerDesc {
            get {
                // Exceptions raised while building the manager or during the lookup reach the
                // caller of this getter directly, because this class catches none.
                return ResourceManager.GetString(global::StringTable.Get(-1120447646), resourceCulture);
            }
        }
        
        internal static string TimeMarkerName {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447671), resourceCulture);
            }
        }
        
        internal static string TimeMarkers {
            get {
                // Reading this as the very first member still builds the manager, exactly as any
                // other property would.
                return ResourceManager.GetString(global::StringTable.Get(-1120447652), resourceCulture);
            }
        }
    }
    
    
    /// <summary>
    /// Follows the same pattern as LineManagementRes but has its own manager, base-name key and
    /// culture field. The two classes never share a manager instance or a culture setting.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MathChannelRes {
        
        /// <summary>
        /// Holds this class's manager once it has been created. It is independent of
        /// LineManagementRes.resourceMan, even though both classes are declared in the same
        /// assembly.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null until MathChannelRes.Culture is set, and read by every string property of this
        /// class at the moment of lookup.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created only on the first read and reused afterwards. A failed
                // construction leaves the field null, so the next read tries again.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Lookups are rooted in the assembly that declares MathChannelRes, and a
                    // different StringTable key supplies the base name from the one
                    // LineManagementRes uses.
                    global::System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::StringTable.Get(-1120447698), typeof(MathChannelRes).Assembly);
                    resourceMan = temp;
                }
                // All properties of this class resolve through this one returned instance.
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
                // A null result means no culture override is active for this class. It says
                // nothing about the culture the other resource classes use.
                return resourceCulture;
            }
            set {
                // Affects only later reads through MathChannelRes. Strings already handed out keep
                // their text, and LineManagementRes and OptionsRes are untouched.
                resourceCulture = value;
            }
        }
        
        internal static string AbsoluteValueChannelDesc {
            get {
                // Description and name are two entries looked up separately. Both go through the
                // manager created on first access, so the first of them to be read builds it if
                // nothing else has yet.
                return ResourceManager.GetString(global::StringTable.Get(-1120447742), resourceCulture);
            }
        }
        
        internal static string AbsoluteValueChannelName {
            get {
                // The key passed to GetString is produced by StringTable.Get at each read, not
                // held in a field.
                return ResourceManager.GetString(global::StringTable.Get(-1120447517), resourceCulture);
            }
        }
        
        internal static string AverageChannelDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447552), resourceCulture);
            }
        }
        
        internal static string AverageChannelName {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447573), resourceCulture);
            }
        }
        
        internal static string AveragingStrategy {
            get {
                // Returned exactly as the manager supplies it. Callers that compare this text with
                // other strings get a culture-dependent result.
                return ResourceManager.GetString(global::StringTable.Get(-1120447566), resourceCulture);
            }
        }
        
        internal static string ChannelOptions {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447590), resourceCulture);
            }
        }
        
        internal static string ChannelProperties {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447903), resourceCulture);
            }
        }
        
        internal static string ChannelsToUse {
            get {
                // Each read repeats the full lookup. A caller that needs the text many times can
                // keep the returned string, but it will not follow a later Culture change.
                return ResourceManager.GetString(global::StringTable.Get(-1120447927), resourceCulture);
            }
        }
        
        internal static string DeltaChannelDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447907), resourceCulture);
            }
        }
        
        internal static string DeltaChannelName {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447966), resourceCulture);
            }
        }
        
        internal static string DryBulbColon {
            get {
                // Its own entry, distinct from WetBulbColon. The two labels are looked up with
                // separate keys and translated independently.
                return ResourceManager.GetString(global::StringTable.Get(-1120447989), resourceCulture);
            }
        }
        
        internal static string Interpolation {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447972), resourceCulture);
            }
        }
        
        internal static string LastValue {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447776), resourceCulture);
            }
        }
        
        internal static string ManageMathChannelsTitleFormat {
            get {
                // Passed back unchanged. Any substitution of values into this text is done by the
                // caller.
                return ResourceManager.GetString(global::StringTable.Get(-1120447760), resourceCulture);
            }
        }
        
        internal static string MathChannels {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447788), resourceCulture);
            }
        }
        
        internal static string MathChannelTitle {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447815), resourceCulture);
            }
        }
        
        internal static string MaxChannelDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447858), resourceCulture);
            }
        }
        
        internal static string MaxChannelName {
            get {
                // The name and description of each channel kind here are fetched by separate
                // GetString calls, so keeping a pair consistent needs both entries edited.
                return ResourceManager.GetString(global::StringTable.Get(-1120447851), resourceCulture);
            }
        }
        
        internal static string MinChannelDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448136), resourceCulture);
            }
        }
        
        internal static string MinChannelName {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448177), resourceCulture);
            }
        }
        
        internal static string NoChannelsAdded {
            get {
                // Whatever the manager returns for this key is returned as is, and no default is
                // supplied in this class when an entry is absent.
                return ResourceManager.GetString(global::StringTable.Get(-1120448174), resourceCulture);
            }
        }
        
        internal static string NoChannelsSelected {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448200), resourceCulture);
            }
        }
        
        internal static string PressureHeader {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448253), resourceCulture);
            }
        }
        
        internal static string RHChannelDesc {
            get {
                // Looked up through this class's culture field only. Setting OptionsRes.Culture or
                // LineManagementRes.Culture does not change what this returns.
                return ResourceManager.GetString(global::StringTable.Get(-1120448234), resourceCulture);
            }
        }
        
        internal static string SelectLikeChannels {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448006), resourceCulture);
            }
        }
        
        internal static string StandardDeviationChannelDesc {
            get {
                // Paired with StandardDeviationChannelName below. Both use this class's manager
                // and culture but separate keys.
                return ResourceManager.GetString(global::StringTable.Get(-1120448059), resourceCulture);
            }
        }
        
        internal static string StandardDeviationChannelName {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448090), resourceCulture);
            }
        }
        
        internal static string SubtractionChannelDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448101), resourceCulture);
            }
        }
        
        internal static string SubtractionChannelName {
            get {
                // Shares the manager with every other property of this class. If building that
                // manager failed, this read triggers another attempt.
                return ResourceManager.GetString(global::StringTable.Get(-1120448410), resourceCulture);
            }
        }
        
        internal static string TemperatureHeader {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448443), resourceCulture);
            }
        }
        
        internal static string WetBulbColon {
            get {
                // Like every other string in this class, it is resolved at read time with the
                // culture set at that moment.
                return ResourceManager.GetString(global::StringTable.Get(-1120448467), resourceCulture);
            }
        }
    }
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class OptionsRes {
        
        /// <summary>
        /// Holds the manager for OptionsRes, created on the first string read and reused for the
        /// lifetime of the process. It is separate from the managers of the two classes above.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// The culture passed to every lookup in OptionsRes. It stays null unless
        /// OptionsRes.Culture is assigned.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Identity check on the cached field. While it is still null, the next statement
                // builds a new manager.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Built in a local with a base name from StringTable.Get and the assembly
                    // declaring OptionsRes. It is stored only once the constructor has completed,
                    // so a throw leaves the field null for a later retry.
                    global::System.Resources.ResourceManager temp = new MTControls.CustomResourceManager(global::StringTable.Get(-1120448450), typeof(OptionsRes).Assembly);
                    resourceMan = temp;
                }
                // The same instance is returned on every later call, so every options string
                // shares one manager.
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
                // Returns the override, or null when none has been set.
                return resourceCulture;
            }
            set {
                // Static, so the assignment applies across threads to every later OptionsRes
                // lookup. It leaves LineManagementRes and MathChannelRes unaffected.
                resourceCulture = value;
            }
        }
        
        internal static string AddressBook {
            get {
                // AddressBook and AddressBookLowercase are separate entries, so the lowercase form
                // is stored on its own rather than derived from this text.
                return ResourceManager.GetString(global::StringTable.Get(-1120448482), resourceCulture);
            }
        }
        
        internal static string AddressBookLowercase {
            get {
                // Because this is an independent resource entry, a translator can give it wording
                // that does not match AddressBook with its case changed.
                return ResourceManager.GetString(global::StringTable.Get(-1120448288), resourceCulture);
            }
        }
        
        internal static string Aero {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448307), resourceCulture);
            }
        }
        
        internal static string AutodiscoverEnabledColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448314), resourceCulture);
            }
        }
        
        internal static string AutoImportEngineeringUnits {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448345), resourceCulture);
            }
        }
        
        internal static string AutomaticallyTestEmailSettings {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120448378), resourceCulture);
            }
        }
        
        internal static string AutoSearchOnlineForSolutions {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446595), resourceCulture);
            }
        }
        
        internal static string AutoSubmitUsage {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446626), resourceCulture);
            }
        }
        
        internal static string BackgroundColorColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446684), resourceCulture);
            }
        }
        
        internal static string Classic {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446719), resourceCulture);
            }
        }
        
        internal static string ClearUnitPreferences {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446689), resourceCulture);
            }
        }
        
        internal static string ColorSchemeColon {
            get {
                // Each label with and without a trailing colon has its own entry and key, so
                // punctuation lives in the resources rather than in code.
                return ResourceManager.GetString(global::StringTable.Get(-1120446472), resourceCulture);
            }
        }
        
        internal static string ConfirmClearUnitPreferences {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446527), resourceCulture);
            }
        }
        
        internal static string ConfirmCloseAfterPreferencesFolderChanged {
            get {
                // Fetched fresh on each read with the class culture current at that moment. A
                // message shown later may appear in a different culture than one read earlier.
                return ResourceManager.GetString(global::StringTable.Get(-1120446557), resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteContacts {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446573), resourceCulture);
            }
        }
        
        internal static string ConfirmResetGraphSettings {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446849), resourceCulture);
            }
        }
        
        internal static string ConfirmResetLayout {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446881), resourceCulture);
            }
        }
        
        internal static string ConfirmResetScreenLayout {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446938), resourceCulture);
            }
        }
        
        internal static string ContactsTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446969), resourceCulture);
            }
        }
        
        internal static string DaysBeforeNotifyingCalibrationColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446739), resourceCulture);
            }
        }
        
        internal static string DefaultCoolingFlagsColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446777), resourceCulture);
            }
        }
        
        internal static string DefaultPulseIntervalColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446812), resourceCulture);
            }
        }
        
        internal static string DefaultStatistics {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446844), resourceCulture);
            }
        }
        
        internal static string DefaultStatisticsEllipsis {
            get {
                // Stored separately from DefaultStatistics, so the ellipsis form is not built by
                // appending characters in code.
                return ResourceManager.GetString(global::StringTable.Get(-1120447124), resourceCulture);
            }
        }
        
        internal static string DetectedInterfaces {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447156), resourceCulture);
            }
        }
        
        internal static string DeviceTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447145), resourceCulture);
            }
        }
        
        internal static string DisplayAlarmsColumnNewGrids {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447173), resourceCulture);
            }
        }
        
        internal static string DisplayEmptyGraphOnStart {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447203), resourceCulture);
            }
        }
        
        internal static string DisplayFollowingDataOnDownloadColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446982), resourceCulture);
            }
        }
        
        internal static string DisplayGraphWhenRealTimeBegins {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447020), resourceCulture);
            }
        }
        
        internal static string DisplayPopupNearCalibration {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447093), resourceCulture);
            }
        }
        
        internal static string DisplayTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447379), resourceCulture);
            }
        }
        
        internal static string DisplayTimeZoneOnAxis {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447376), resourceCulture);
            }
        }
        
        internal static string DownloadtoSingleReport {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447396), resourceCulture);
            }
        }
        
        internal static string EmailConfigTypeColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447429), resourceCulture);
            }
        }
        
        internal static string EmailTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447484), resourceCulture);
            }
        }
        
        internal static string EnableDataOutput {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447255), resourceCulture);
            }
        }
        
        internal static string EnableHTTP {
            get {
                // EnableHTTP, HTTP, HTTPAddressColon and HTTPPortColon are four independent
                // entries, each reached through its own StringTable key.
                return ResourceManager.GetString(global::StringTable.Get(-1120477777), resourceCulture);
            }
        }
        
        internal static string EnableNamedPipes {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120477762), resourceCulture);
            }
        }
        
        internal static string ErrorAndUsageReporting {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447234), resourceCulture);
            }
        }
        
        internal static string ExcelExportToFile {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447267), resourceCulture);
            }
        }
        
        internal static string Exchange {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447323), resourceCulture);
            }
        }
        
        internal static string ExchangeURLColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447310), resourceCulture);
            }
        }
        
        internal static string Exporting {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120447333), resourceCulture);
            }
        }
        
        internal static string Faster {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445589), resourceCulture);
            }
        }
        
        internal static string FileTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445594), resourceCulture);
            }
        }
        
        internal static string Force24HourFormat {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445624), resourceCulture);
            }
        }
        
        internal static string FromEmailColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445616), resourceCulture);
            }
        }
        
        internal static string GraphStyle {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445657), resourceCulture);
            }
        }
        
        internal static string GraphTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445642), resourceCulture);
            }
        }
        
        internal static string GroupChannelsByColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445669), resourceCulture);
            }
        }
        
        internal static string HideDeviceFormat {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445468), resourceCulture);
            }
        }
        
        internal static string HighContrast {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445491), resourceCulture);
            }
        }
        
        internal static string HTTP {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445474), resourceCulture);
            }
        }
        
        internal static string HTTPAddressColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445525), resourceCulture);
            }
        }
        
        internal static string HTTPPortColon {
            get {
                // Distinct from the plain PortColon entry further down, so the two labels can
                // differ in wording and translation.
                return ResourceManager.GetString(global::StringTable.Get(-1120445520), resourceCulture);
            }
        }
        
        internal static string Importing {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445564), resourceCulture);
            }
        }
        
        internal static string IncludeFollowingInAutoTitleGenerationColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445548), resourceCulture);
            }
        }
        
        internal static string IncludeSubfolders {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445881), resourceCulture);
            }
        }
        
        internal static string InsufficientFolderPermissions {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445905), resourceCulture);
            }
        }
        
        internal static string InterfaceSelection {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445949), resourceCulture);
            }
        }
        
        internal static string InterfacesTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445718), resourceCulture);
            }
        }
        
        internal static string Interop {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445710), resourceCulture);
            }
        }
        
        internal static string InteropHeader {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445760), resourceCulture);
            }
        }
        
        internal static string InvalidPreferencesFolder {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445740), resourceCulture);
            }
        }
        
        internal static string Language {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445771), resourceCulture);
            }
        }
        
        internal static string LanguageUpdateMessage {
            get {
                // Returned unchanged from the manager. This getter does not react to a culture
                // change; only strings read afterwards reflect it.
                return ResourceManager.GetString(global::StringTable.Get(-1120445822), resourceCulture);
            }
        }
        
        internal static string LastAttemptColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446098), resourceCulture);
            }
        }
        
        internal static string LastSuccessfulColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446089), resourceCulture);
            }
        }
        
        internal static string LessBatteryLife {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446127), resourceCulture);
            }
        }
        
        internal static string LineThicknessColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446169), resourceCulture);
            }
        }
        
        internal static string LunaBlue {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446194), resourceCulture);
            }
        }
        
        internal static string LunaOliveGreen {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446177), resourceCulture);
            }
        }
        
        internal static string LunaSilver {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445982), resourceCulture);
            }
        }
        
        internal static string MetroDark {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445963), resourceCulture);
            }
        }
        
        internal static string MetroLight {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446011), resourceCulture);
            }
        }
        
        internal static string MetroWhite {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445996), resourceCulture);
            }
        }
        
        internal static string MinimizeToSystemTray {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446041), resourceCulture);
            }
        }
        
        internal static string MoreBatteryLife {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446080), resourceCulture);
            }
        }
        
        internal static string NamedPipes {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446058), resourceCulture);
            }
        }
        
        internal static string NoInterfacesDetected {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446343), resourceCulture);
            }
        }
        
        internal static string NoPreferencesFolderPermission {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446398), resourceCulture);
            }
        }
        
        internal static string OfficeBlack {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446426), resourceCulture);
            }
        }
        
        internal static string OfficeBlue {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446456), resourceCulture);
            }
        }
        
        internal static string OfficeSilver {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446437), resourceCulture);
            }
        }
        
        internal static string OpenReportInSeparateWindow {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446228), resourceCulture);
            }
        }
        
        internal static string PageDisplay {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446257), resourceCulture);
            }
        }
        
        internal static string PageMeasurementUnitsColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446255), resourceCulture);
            }
        }
        
        internal static string PipeAddressColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446287), resourceCulture);
            }
        }
        
        internal static string PlaceAllFilesIntoSingleFolder {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120446330), resourceCulture);
            }
        }
        
        internal static string PortColon {
            get {
                // An entry of its own, looked up separately from HTTPPortColon.
                return ResourceManager.GetString(global::StringTable.Get(-1120444550), resourceCulture);
            }
        }
        
        internal static string PreferenceFolderHasBeenChangedWarning {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444598), resourceCulture);
            }
        }
        
        internal static string PreferencesFolderChanged {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444634), resourceCulture);
            }
        }
        
        internal static string PreferencesFolderColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444665), resourceCulture);
            }
        }
        
        internal static string PreferencesFolderDoesNotExist {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444446), resourceCulture);
            }
        }
        
        internal static string PreferencesFolderInvalidFormat {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444474), resourceCulture);
            }
        }
        
        internal static string PreferencesFolderNotAFolderOrReadOnly {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444483), resourceCulture);
            }
        }
        
        internal static string PreserveFolderStructure {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444823), resourceCulture);
            }
        }
        
        internal static string ReportingSecurityMessage {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444809), resourceCulture);
            }
        }
        
        internal static string ReportingTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444844), resourceCulture);
            }
        }
        
        internal static string ResetLayoutColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444867), resourceCulture);
            }
        }
        
        internal static string ResetScreenLayoutButtonText {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444926), resourceCulture);
            }
        }
        
        internal static string Royale {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444700), resourceCulture);
            }
        }
        
        internal static string SearchIPInterfaces {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444685), resourceCulture);
            }
        }
        
        internal static string SearchSerialInterfaces {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444710), resourceCulture);
            }
        }
        
        internal static string SearchUSBInterfaces {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444743), resourceCulture);
            }
        }
        
        internal static string SecurityAndAuthentication {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444797), resourceCulture);
            }
        }
        
        internal static string SecurityColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445085), resourceCulture);
            }
        }
        
        internal static string SelectDefaultStatsText {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445065), resourceCulture);
            }
        }
        
        internal static string SelectedFolderIsReadOnly {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445102), resourceCulture);
            }
        }
        
        internal static string ServerAddressColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445133), resourceCulture);
            }
        }
        
        internal static string ServiceNameColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445158), resourceCulture);
            }
        }
        
        internal static string ServiceOptions {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444957), resourceCulture);
            }
        }
        
        internal static string Slower {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444938), resourceCulture);
            }
        }
        
        internal static string SMTP {
            get {
                // SMTP and SMTPSettings are separate lookups with separate keys. Neither is
                // produced by concatenating the other with extra text.
                return ResourceManager.GetString(global::StringTable.Get(-1120444987), resourceCulture);
            }
        }
        
        internal static string SMTPSettings {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120444962), resourceCulture);
            }
        }
        
        internal static string SuccessfulEmailSettingsSetupEmailMessage {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445021), resourceCulture);
            }
        }
        
        internal static string TestEmail {
            get {
                // TestEmail, TestEmailSettings and the related messages below each resolve a
                // distinct key, so changing one entry leaves the others as they were.
                return ResourceManager.GetString(global::StringTable.Get(-1120445040), resourceCulture);
            }
        }
        
        internal static string TestEmailCouldNotBeSentFormat {
            get {
                // No formatting happens here. Any placeholders in this text remain for the caller
                // to fill with its own arguments.
                return ResourceManager.GetString(global::StringTable.Get(-1120445344), resourceCulture);
            }
        }
        
        internal static string TestEmailFailed {
            get {
                // If no entry matches, the manager's result passes through unchanged, with no
                // fallback text supplied by this getter.
                return ResourceManager.GetString(global::StringTable.Get(-1120445372), resourceCulture);
            }
        }
        
        internal static string TestEmailSentSuccessfully {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445398), resourceCulture);
            }
        }
        
        internal static string TestEmailSettings {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445430), resourceCulture);
            }
        }
        
        internal static string ThemeAccentColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445422), resourceCulture);
            }
        }
        
        internal static string ThePreferencesFolderMustBeAFullPath {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445189), resourceCulture);
            }
        }
        
        internal static string TimeFormatColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445227), resourceCulture);
            }
        }
        
        internal static string Timeouts {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445253), resourceCulture);
            }
        }
        
        internal static string TitleGenerationColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120445304), resourceCulture);
            }
        }
        
        internal static string UnableToResetLayout {
            get {
                // Any exception from building the manager or from GetString propagates to the
                // caller, because nothing in OptionsRes catches it.
                return ResourceManager.GetString(global::StringTable.Get(-1120445291), resourceCulture);
            }
        }
        
        internal static string UnitsTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120451713), resourceCulture);
            }
        }
        
        internal static string UseSSLTLS {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120451776), resourceCulture);
            }
        }
        
        internal static string UseSystemSettings {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120451760), resourceCulture);
            }
        }
        
        internal static string UseSystemTheme {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120451784), resourceCulture);
            }
        }
        
        internal static string ViewingData {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120451825), resourceCulture);
            }
        }
        
        internal static string WhenImportingFoldersColon {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120451823), resourceCulture);
            }
        }
        
        internal static string WirelessTabDesc {
            get {
                return ResourceManager.GetString(global::StringTable.Get(-1120451599), resourceCulture);
            }
        }
        
        internal static string WirelessUpdateRate {
            get {
                // Follows the same access path as every other property: a lazy manager check, a
                // key from StringTable.Get, then a lookup with OptionsRes's culture field.
                return ResourceManager.GetString(global::StringTable.Get(-1120451641), resourceCulture);
            }
        }
    }
}
