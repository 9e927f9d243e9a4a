/*
 * Exposes named strings from the embedded resource LORRIRIA.Properties.StatisticsRes through
 * static properties, each forwarding one literal key to a lazily built ResourceManager along with
 * this class's own culture setting. The manager and the culture live in static fields, so one of
 * each serves every caller in the process, independent of the other resource classes. Reading a
 * property changes no state, except that the very first lookup creates the manager. Most keys come
 * in a Name and Desc pair, and several add a NameFormat variant; each is a separate entry with its
 * own translations.
 */
namespace LORRIRIA.Properties {
    using System;
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal partial class StatisticsRes {
        
        /// <summary>
        /// Shared by all properties here. It stays null until the first property or ResourceManager
        /// read and is reused after that.
        /// </summary>
        private static System.Resources.ResourceManager _resourceMan;
        
        /// <summary>
        /// Stays null unless set, which in the standard lookup selects the calling thread's current
        /// UI culture. Different threads can therefore see different languages until a culture is
        /// fixed here.
        /// </summary>
        private static System.Globalization.CultureInfo _resourceCulture;
        
        /// <summary>
        /// Marked Advanced so editors may hide it from completion lists; the attribute has no
        /// effect at run time.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                // First-use creation: until this branch runs, no resource data is touched, so
                // initializing the class itself does no resource work.
                if ((_resourceMan == null)) {
                    // Reads from the assembly that contains StatisticsRes, under the base name
                    // given here, which must stay in step with the embedded resource's name. The
                    // file's folder path plays no part in the lookup.
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager("LORRIRIA.Properties.StatisticsRes", typeof(StatisticsRes).Assembly);
                    _resourceMan = temp;
                }
                return _resourceMan;
            }
        }
        
        /// <summary>
        /// Setting this changes the language of every string this class returns afterward, for all
        /// callers. Set it before reading strings that must appear together in one language,
        /// because values already read are not refreshed.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Every property follows the same pattern: the key literal equals the property name, and
        /// the value is fetched again on each read rather than stored here.
        /// </summary>
        internal static string ActivationEnergy {
            get {
                return ResourceManager.GetString("ActivationEnergy", _resourceCulture);
            }
        }
        
        /// <summary>
        /// AverageDesc and AverageName are independent entries. A translation missing for one falls
        /// back on its own without affecting the other.
        /// </summary>
        internal static string AverageDesc {
            get {
                return ResourceManager.GetString("AverageDesc", _resourceCulture);
            }
        }
        
        internal static string AverageName {
            get {
                return ResourceManager.GetString("AverageName", _resourceCulture);
            }
        }
        
        internal static string CalculatesPasteurizationUnits {
            get {
                return ResourceManager.GetString("CalculatesPasteurizationUnits", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ChangeOverTimeName has no Desc partner, unlike most Name keys in this class;
        /// PasteurizationName likewise has no PasteurizationDesc.
        /// </summary>
        internal static string ChangeOverTimeName {
            get {
                return ResourceManager.GetString("ChangeOverTimeName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned raw, with nothing substituted in this class.
        /// </summary>
        internal static string ChangePerNameFormat {
            get {
                return ResourceManager.GetString("ChangePerNameFormat", _resourceCulture);
            }
        }
        
        internal static string CurrentStatistics {
            get {
                return ResourceManager.GetString("CurrentStatistics", _resourceCulture);
            }
        }
        
        internal static string DeltaFirstLastDesc {
            get {
                return ResourceManager.GetString("DeltaFirstLastDesc", _resourceCulture);
            }
        }
        
        internal static string DeltaFirstLastName {
            get {
                return ResourceManager.GetString("DeltaFirstLastName", _resourceCulture);
            }
        }
        
        internal static string DeltaMinMaxDesc {
            get {
                return ResourceManager.GetString("DeltaMinMaxDesc", _resourceCulture);
            }
        }
        
        internal static string DeltaMinMaxName {
            get {
                return ResourceManager.GetString("DeltaMinMaxName", _resourceCulture);
            }
        }
        
        internal static string DepyrogenationDesc {
            get {
                return ResourceManager.GetString("DepyrogenationDesc", _resourceCulture);
            }
        }
        
        internal static string DisplaySterilization {
            get {
                return ResourceManager.GetString("DisplaySterilization", _resourceCulture);
            }
        }
        
        internal static string DurationDesc {
            get {
                return ResourceManager.GetString("DurationDesc", _resourceCulture);
            }
        }
        
        internal static string DurationName {
            get {
                return ResourceManager.GetString("DurationName", _resourceCulture);
            }
        }
        
        internal static string EndTimeDesc {
            get {
                return ResourceManager.GetString("EndTimeDesc", _resourceCulture);
            }
        }
        
        internal static string EndTimeName {
            get {
                return ResourceManager.GetString("EndTimeName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// EquilibrationTimeColon, HoldingTimeColon, PlateauPeriodColon, TminColon and TrefColon
        /// are keys in their own right, not built here from any other entry, so each needs its own
        /// translation.
        /// </summary>
        internal static string EquilibrationTimeColon {
            get {
                return ResourceManager.GetString("EquilibrationTimeColon", _resourceCulture);
            }
        }
        
        internal static string GainDesc {
            get {
                return ResourceManager.GetString("GainDesc", _resourceCulture);
            }
        }
        
        internal static string GainName {
            get {
                return ResourceManager.GetString("GainName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The value is a string like every other entry here; this class performs no conversion on
        /// it.
        /// </summary>
        internal static string GasConstant {
            get {
                return ResourceManager.GetString("GasConstant", _resourceCulture);
            }
        }
        
        internal static string HoldingTimeColon {
            get {
                return ResourceManager.GetString("HoldingTimeColon", _resourceCulture);
            }
        }
        
        internal static string LastValueDesc {
            get {
                return ResourceManager.GetString("LastValueDesc", _resourceCulture);
            }
        }
        
        internal static string LastValueName {
            get {
                return ResourceManager.GetString("LastValueName", _resourceCulture);
            }
        }
        
        internal static string LineFittingMethod {
            get {
                return ResourceManager.GetString("LineFittingMethod", _resourceCulture);
            }
        }
        
        internal static string LossDesc {
            get {
                return ResourceManager.GetString("LossDesc", _resourceCulture);
            }
        }
        
        internal static string LossName {
            get {
                return ResourceManager.GetString("LossName", _resourceCulture);
            }
        }
        
        internal static string MaximumDesc {
            get {
                return ResourceManager.GetString("MaximumDesc", _resourceCulture);
            }
        }
        
        internal static string MaximumName {
            get {
                return ResourceManager.GetString("MaximumName", _resourceCulture);
            }
        }
        
        internal static string MeanKineticTemperatureDesc {
            get {
                return ResourceManager.GetString("MeanKineticTemperatureDesc", _resourceCulture);
            }
        }
        
        internal static string MeanKineticTemperatureName {
            get {
                return ResourceManager.GetString("MeanKineticTemperatureName", _resourceCulture);
            }
        }
        
        internal static string MedianDesc {
            get {
                return ResourceManager.GetString("MedianDesc", _resourceCulture);
            }
        }
        
        internal static string MedianName {
            get {
                return ResourceManager.GetString("MedianName", _resourceCulture);
            }
        }
        
        internal static string MinimumDesc {
            get {
                return ResourceManager.GetString("MinimumDesc", _resourceCulture);
            }
        }
        
        internal static string MinimumName {
            get {
                return ResourceManager.GetString("MinimumName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// MKTDesc and MeanKineticTemperatureDesc are distinct keys with separate entries, so
        /// changing the text of one leaves the other as it is. Properties are listed in key order
        /// ignoring case, which is why MKTDesc sits between MinimumName and ModeDesc.
        /// </summary>
        internal static string MKTDesc {
            get {
                return ResourceManager.GetString("MKTDesc", _resourceCulture);
            }
        }
        
        internal static string ModeDesc {
            get {
                return ResourceManager.GetString("ModeDesc", _resourceCulture);
            }
        }
        
        internal static string ModeName {
            get {
                return ResourceManager.GetString("ModeName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// NoStatisticsAdded and NoStatisticSelected differ only in a few middle letters. The
        /// lookup matches the key exactly, so the two literals must not be swapped.
        /// </summary>
        internal static string NoStatisticsAdded {
            get {
                return ResourceManager.GetString("NoStatisticsAdded", _resourceCulture);
            }
        }
        
        internal static string NoStatisticSelected {
            get {
                return ResourceManager.GetString("NoStatisticSelected", _resourceCulture);
            }
        }
        
        internal static string PasteurizationLabel {
            get {
                return ResourceManager.GetString("PasteurizationLabel", _resourceCulture);
            }
        }
        
        internal static string PasteurizationName {
            get {
                return ResourceManager.GetString("PasteurizationName", _resourceCulture);
            }
        }
        
        internal static string PlateauPeriodColon {
            get {
                return ResourceManager.GetString("PlateauPeriodColon", _resourceCulture);
            }
        }
        
        internal static string PointCountDesc {
            get {
                return ResourceManager.GetString("PointCountDesc", _resourceCulture);
            }
        }
        
        internal static string PointCountName {
            get {
                return ResourceManager.GetString("PointCountName", _resourceCulture);
            }
        }
        
        internal static string RelativeStandardDeviationDesc {
            get {
                return ResourceManager.GetString("RelativeStandardDeviationDesc", _resourceCulture);
            }
        }
        
        internal static string RelativeStandardDeviationName {
            get {
                return ResourceManager.GetString("RelativeStandardDeviationName", _resourceCulture);
            }
        }
        
        internal static string StandardDeviationDesc {
            get {
                return ResourceManager.GetString("StandardDeviationDesc", _resourceCulture);
            }
        }
        
        internal static string StandardDeviationName {
            get {
                return ResourceManager.GetString("StandardDeviationName", _resourceCulture);
            }
        }
        
        internal static string StartTimeDesc {
            get {
                return ResourceManager.GetString("StartTimeDesc", _resourceCulture);
            }
        }
        
        internal static string StartTimeName {
            get {
                return ResourceManager.GetString("StartTimeName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Another entry returned unformatted; no property in this class calls string.Format on its
        /// value.
        /// </summary>
        internal static string StatsWindowTitleFormat {
            get {
                return ResourceManager.GetString("StatsWindowTitleFormat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Sterilization, SterilizationDesc, SterilizationDescShort and DisplaySterilization each
        /// name a separate entry, and none is computed from another.
        /// </summary>
        internal static string Sterilization {
            get {
                return ResourceManager.GetString("Sterilization", _resourceCulture);
            }
        }
        
        internal static string SterilizationDesc {
            get {
                return ResourceManager.GetString("SterilizationDesc", _resourceCulture);
            }
        }
        
        internal static string SterilizationDescShort {
            get {
                return ResourceManager.GetString("SterilizationDescShort", _resourceCulture);
            }
        }
        
        internal static string SumDesc {
            get {
                return ResourceManager.GetString("SumDesc", _resourceCulture);
            }
        }
        
        internal static string SumName {
            get {
                return ResourceManager.GetString("SumName", _resourceCulture);
            }
        }
        
        internal static string TimeAboveDesc {
            get {
                return ResourceManager.GetString("TimeAboveDesc", _resourceCulture);
            }
        }
        
        internal static string TimeAboveName {
            get {
                return ResourceManager.GetString("TimeAboveName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The TimeAbove, TimeBelow, TimeToThresholdAsc, TimeToThresholdDes and TimeWithinRange
        /// groups each have Name, Desc and NameFormat keys, giving three separate entries per
        /// group.
        /// </summary>
        internal static string TimeAboveNameFormat {
            get {
                return ResourceManager.GetString("TimeAboveNameFormat", _resourceCulture);
            }
        }
        
        internal static string TimeBelowDesc {
            get {
                return ResourceManager.GetString("TimeBelowDesc", _resourceCulture);
            }
        }
        
        internal static string TimeBelowName {
            get {
                return ResourceManager.GetString("TimeBelowName", _resourceCulture);
            }
        }
        
        internal static string TimeBelowNameFormat {
            get {
                return ResourceManager.GetString("TimeBelowNameFormat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Inside this class the simple name TimeSpan binds to this string property rather than to
        /// System.TimeSpan, even with using System in scope. Code added to the class that needs the
        /// structure must qualify it as System.TimeSpan.
        /// </summary>
        internal static string TimeSpan {
            get {
                return ResourceManager.GetString("TimeSpan", _resourceCulture);
            }
        }
        
        /// <summary>
        /// TimeToNameFormat is a format key with no matching TimeToName or TimeToDesc entry here.
        /// </summary>
        internal static string TimeToNameFormat {
            get {
                return ResourceManager.GetString("TimeToNameFormat", _resourceCulture);
            }
        }
        
        internal static string TimeToPercentageDesc {
            get {
                return ResourceManager.GetString("TimeToPercentageDesc", _resourceCulture);
            }
        }
        
        /// <summary>
        /// TimeToPercentageName and TimeToPercentageDesc have no NameFormat companion, unlike the
        /// threshold and range groups.
        /// </summary>
        internal static string TimeToPercentageName {
            get {
                return ResourceManager.GetString("TimeToPercentageName", _resourceCulture);
            }
        }
        
        internal static string TimeToThresholdAscDesc {
            get {
                return ResourceManager.GetString("TimeToThresholdAscDesc", _resourceCulture);
            }
        }
        
        internal static string TimeToThresholdAscName {
            get {
                return ResourceManager.GetString("TimeToThresholdAscName", _resourceCulture);
            }
        }
        
        internal static string TimeToThresholdAscNameFormat {
            get {
                return ResourceManager.GetString("TimeToThresholdAscNameFormat", _resourceCulture);
            }
        }
        
        internal static string TimeToThresholdDesDesc {
            get {
                return ResourceManager.GetString("TimeToThresholdDesDesc", _resourceCulture);
            }
        }
        
        internal static string TimeToThresholdDesName {
            get {
                return ResourceManager.GetString("TimeToThresholdDesName", _resourceCulture);
            }
        }
        
        internal static string TimeToThresholdDesNameFormat {
            get {
                return ResourceManager.GetString("TimeToThresholdDesNameFormat", _resourceCulture);
            }
        }
        
        internal static string TimeWithinRangeDesc {
            get {
                return ResourceManager.GetString("TimeWithinRangeDesc", _resourceCulture);
            }
        }
        
        internal static string TimeWithinRangeName {
            get {
                return ResourceManager.GetString("TimeWithinRangeName", _resourceCulture);
            }
        }
        
        internal static string TimeWithinRangeNameFormat {
            get {
                return ResourceManager.GetString("TimeWithinRangeNameFormat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Tmin and TminColon are separate keys, and so are TrefTemp, TrefTime and TrefColon. The
        /// lookup takes each literal exactly as written.
        /// </summary>
        internal static string Tmin {
            get {
                return ResourceManager.GetString("Tmin", _resourceCulture);
            }
        }
        
        internal static string TminColon {
            get {
                return ResourceManager.GetString("TminColon", _resourceCulture);
            }
        }
        
        internal static string TrefColon {
            get {
                return ResourceManager.GetString("TrefColon", _resourceCulture);
            }
        }
        
        internal static string TrefTemp {
            get {
                return ResourceManager.GetString("TrefTemp", _resourceCulture);
            }
        }
        
        internal static string TrefTime {
            get {
                return ResourceManager.GetString("TrefTime", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the entry keyed Z. ResourceManager lookups are case-sensitive unless IgnoreCase
        /// is set, so the key must keep this exact spelling.
        /// </summary>
        internal static string Z {
            get {
                return ResourceManager.GetString("Z", _resourceCulture);
            }
        }
    }
}
