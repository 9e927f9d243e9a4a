/*
 * Exposes the strings of the embedded resource LORRIRIA.Properties.WirelessDiagRes as static
 * properties. Each getter passes one literal key, identical to its property name, along with this
 * class's culture to a ResourceManager built on the first lookup and kept in a static field. Many
 * short keys have a companion key with the same stem plus ToolTip, and a few keys end in Format.
 * All of them are plain lookups, with no formatting or caching done here. Keys are listed by name
 * ignoring case, which places lowercase keys such as dR and mBU among the capitalized ones.
 */
namespace LORRIRIA.Properties {
    using System;
    
    /// <summary>
    /// DebuggerNonUserCode lets a debugger using Just My Code step over these getters instead of
    /// into them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class WirelessDiagRes {
        
        /// <summary>
        /// Created on the first lookup from any property here and then reused; no code in this
        /// class replaces or disposes it.
        /// </summary>
        private static System.Resources.ResourceManager _resourceMan;
        
        /// <summary>
        /// Null by default, which the standard ResourceManager treats as the current thread's UI
        /// culture. Once set, it fixes every lookup in this class to that culture regardless of
        /// thread.
        /// </summary>
        private static System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((_resourceMan == null)) {
                    // The object built here is a CustomResourceManager, so whatever lookup
                    // behavior that subclass defines applies to every property below. The base
                    // name must still match the embedded resource name in this class's assembly.
                    System.Resources.ResourceManager temp = new MTControls.CustomResourceManager("LORRIRIA.Properties.WirelessDiagRes", typeof(WirelessDiagRes).Assembly);
                    _resourceMan = temp;
                }
                return _resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            // A change here applies to the next property read and all later ones, from any thread,
            // because the field is static.
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        /// No key named Address exists here. The ToolTip keys JoinCountToolTip,
        /// NumberOfAttachedRFDsToolTip and RouteSearchesToolTip likewise have no key of the same
        /// stem, so a ToolTip key cannot be assumed to pair with a short key.
        /// </summary>
        internal static string AddressToolTip {
            get {
                return ResourceManager.GetString("AddressToolTip", _resourceCulture);
            }
        }
        
        internal static string AttachedLoggers {
            get {
                return ResourceManager.GetString("AttachedLoggers", _resourceCulture);
            }
        }
        
        /// <summary>
        /// BU and BUToolTip are two separate entries. A missing or untranslated tooltip does not
        /// affect the short text, and each falls back through the culture chain on its own.
        /// </summary>
        internal static string BU {
            get {
                return ResourceManager.GetString("BU", _resourceCulture);
            }
        }
        
        internal static string BUToolTip {
            get {
                return ResourceManager.GetString("BUToolTip", _resourceCulture);
            }
        }
        
        internal static string Buzz {
            get {
                return ResourceManager.GetString("Buzz", _resourceCulture);
            }
        }
        
        internal static string CCA {
            get {
                return ResourceManager.GetString("CCA", _resourceCulture);
            }
        }
        
        internal static string CCAToolTip {
            get {
                return ResourceManager.GetString("CCAToolTip", _resourceCulture);
            }
        }
        
        internal static string Chan {
            get {
                return ResourceManager.GetString("Chan", _resourceCulture);
            }
        }
        
        internal static string ChanToolTip {
            get {
                return ResourceManager.GetString("ChanToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Within this class, with using System in scope, the simple name Console binds to this
        /// string property rather than to System.Console. Code added here that writes to the
        /// console must name global::System.Console.
        /// </summary>
        internal static string Console {
            get {
                return ResourceManager.GetString("Console", _resourceCulture);
            }
        }
        
        internal static string CTmod {
            get {
                return ResourceManager.GetString("CTmod", _resourceCulture);
            }
        }
        
        internal static string CTunmod {
            get {
                return ResourceManager.GetString("CTunmod", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys such as dR, mBU, mRREP and tI begin with a lowercase letter. The standard
        /// ResourceManager matches names case-sensitively unless IgnoreCase is set, so each literal
        /// must keep its exact casing.
        /// </summary>
        internal static string dR {
            get {
                return ResourceManager.GetString("dR", _resourceCulture);
            }
        }
        
        internal static string dRToolTip {
            get {
                return ResourceManager.GetString("dRToolTip", _resourceCulture);
            }
        }
        
        internal static string Dump {
            get {
                return ResourceManager.GetString("Dump", _resourceCulture);
            }
        }
        
        internal static string Fh {
            get {
                return ResourceManager.GetString("Fh", _resourceCulture);
            }
        }
        
        internal static string FhToolTip {
            get {
                return ResourceManager.GetString("FhToolTip", _resourceCulture);
            }
        }
        
        internal static string Fp {
            get {
                return ResourceManager.GetString("Fp", _resourceCulture);
            }
        }
        
        internal static string FpToolTip {
            get {
                return ResourceManager.GetString("FpToolTip", _resourceCulture);
            }
        }
        
        internal static string FRp {
            get {
                return ResourceManager.GetString("FRp", _resourceCulture);
            }
        }
        
        internal static string FRpToolTip {
            get {
                return ResourceManager.GetString("FRpToolTip", _resourceCulture);
            }
        }
        
        internal static string GetBeacon {
            get {
                return ResourceManager.GetString("GetBeacon", _resourceCulture);
            }
        }
        
        internal static string Jit {
            get {
                return ResourceManager.GetString("Jit", _resourceCulture);
            }
        }
        
        internal static string JitToolTip {
            get {
                return ResourceManager.GetString("JitToolTip", _resourceCulture);
            }
        }
        
        internal static string JoinCountToolTip {
            get {
                return ResourceManager.GetString("JoinCountToolTip", _resourceCulture);
            }
        }
        
        internal static string Joins {
            get {
                return ResourceManager.GetString("Joins", _resourceCulture);
            }
        }
        
        internal static string Kicks {
            get {
                return ResourceManager.GetString("Kicks", _resourceCulture);
            }
        }
        
        internal static string KicksToolTip {
            get {
                return ResourceManager.GetString("KicksToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Kill and KillAll are distinct keys; the lookup does no prefix matching, so the KillAll
        /// entry is never returned for Kill.
        /// </summary>
        internal static string Kill {
            get {
                return ResourceManager.GetString("Kill", _resourceCulture);
            }
        }
        
        internal static string KillAll {
            get {
                return ResourceManager.GetString("KillAll", _resourceCulture);
            }
        }
        
        internal static string Load {
            get {
                return ResourceManager.GetString("Load", _resourceCulture);
            }
        }
        
        internal static string LoadToolTip {
            get {
                return ResourceManager.GetString("LoadToolTip", _resourceCulture);
            }
        }
        
        internal static string LocalPing {
            get {
                return ResourceManager.GetString("LocalPing", _resourceCulture);
            }
        }
        
        /// <summary>
        /// LQI has no ToolTip key, while RSSI has RSSIToolTip and also RSSIReports, each a separate
        /// entry.
        /// </summary>
        internal static string LQI {
            get {
                return ResourceManager.GetString("LQI", _resourceCulture);
            }
        }
        
        internal static string mBU {
            get {
                return ResourceManager.GetString("mBU", _resourceCulture);
            }
        }
        
        internal static string mBUToolTip {
            get {
                return ResourceManager.GetString("mBUToolTip", _resourceCulture);
            }
        }
        
        internal static string MF {
            get {
                return ResourceManager.GetString("MF", _resourceCulture);
            }
        }
        
        internal static string MFToolTip {
            get {
                return ResourceManager.GetString("MFToolTip", _resourceCulture);
            }
        }
        
        internal static string mRREP {
            get {
                return ResourceManager.GetString("mRREP", _resourceCulture);
            }
        }
        
        internal static string mRREPToolTip {
            get {
                return ResourceManager.GetString("mRREPToolTip", _resourceCulture);
            }
        }
        
        internal static string mRREQ {
            get {
                return ResourceManager.GetString("mRREQ", _resourceCulture);
            }
        }
        
        internal static string mRREQToolTip {
            get {
                return ResourceManager.GetString("mRREQToolTip", _resourceCulture);
            }
        }
        
        internal static string MultiPing {
            get {
                return ResourceManager.GetString("MultiPing", _resourceCulture);
            }
        }
        
        internal static string MyAddressColon {
            get {
                return ResourceManager.GetString("MyAddressColon", _resourceCulture);
            }
        }
        
        internal static string NumberOfAttachedRFDsToolTip {
            get {
                return ResourceManager.GetString("NumberOfAttachedRFDsToolTip", _resourceCulture);
            }
        }
        
        internal static string PC {
            get {
                return ResourceManager.GetString("PC", _resourceCulture);
            }
        }
        
        internal static string PCToolTip {
            get {
                return ResourceManager.GetString("PCToolTip", _resourceCulture);
            }
        }
        
        internal static string Ping {
            get {
                return ResourceManager.GetString("Ping", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Entries whose names end in Format, such as this one, PingTimedOutFormat,
        /// TracedHopsFormat and TracerouteTimedOutFormat, come back raw. Nothing in this class
        /// substitutes values into them.
        /// </summary>
        internal static string PingReceivedFormat {
            get {
                return ResourceManager.GetString("PingReceivedFormat", _resourceCulture);
            }
        }
        
        internal static string PingTimedOutFormat {
            get {
                return ResourceManager.GetString("PingTimedOutFormat", _resourceCulture);
            }
        }
        
        internal static string PreventTX {
            get {
                return ResourceManager.GetString("PreventTX", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The key includes its digits exactly as written; the lookup treats it as an ordinary
        /// string with no parsing.
        /// </summary>
        internal static string ResetMyRFC1000 {
            get {
                return ResourceManager.GetString("ResetMyRFC1000", _resourceCulture);
            }
        }
        
        internal static string ResetRoutes {
            get {
                return ResourceManager.GetString("ResetRoutes", _resourceCulture);
            }
        }
        
        internal static string Rev {
            get {
                return ResourceManager.GetString("Rev", _resourceCulture);
            }
        }
        
        internal static string RevToolTip {
            get {
                return ResourceManager.GetString("RevToolTip", _resourceCulture);
            }
        }
        
        internal static string RFDs {
            get {
                return ResourceManager.GetString("RFDs", _resourceCulture);
            }
        }
        
        internal static string RouteSearchesToolTip {
            get {
                return ResourceManager.GetString("RouteSearchesToolTip", _resourceCulture);
            }
        }
        
        internal static string RSSI {
            get {
                return ResourceManager.GetString("RSSI", _resourceCulture);
            }
        }
        
        internal static string RSSIReports {
            get {
                return ResourceManager.GetString("RSSIReports", _resourceCulture);
            }
        }
        
        internal static string RSSIToolTip {
            get {
                return ResourceManager.GetString("RSSIToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// RX, RXO and their ToolTip keys are four separate entries; RXO is not looked up by
        /// extending RX.
        /// </summary>
        internal static string RX {
            get {
                return ResourceManager.GetString("RX", _resourceCulture);
            }
        }
        
        internal static string RXO {
            get {
                return ResourceManager.GetString("RXO", _resourceCulture);
            }
        }
        
        internal static string RXOToolTip {
            get {
                return ResourceManager.GetString("RXOToolTip", _resourceCulture);
            }
        }
        
        internal static string RXToolTip {
            get {
                return ResourceManager.GetString("RXToolTip", _resourceCulture);
            }
        }
        
        internal static string Searches {
            get {
                return ResourceManager.GetString("Searches", _resourceCulture);
            }
        }
        
        internal static string SetTXPWR {
            get {
                return ResourceManager.GetString("SetTXPWR", _resourceCulture);
            }
        }
        
        internal static string Successes {
            get {
                return ResourceManager.GetString("Successes", _resourceCulture);
            }
        }
        
        internal static string SuccessesToolTip {
            get {
                return ResourceManager.GetString("SuccessesToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the entry keyed tI. Its lowercase first letter does not affect its place between
        /// SuccessesToolTip and TimeDelta, because the listing ignores case.
        /// </summary>
        internal static string tI {
            get {
                return ResourceManager.GetString("tI", _resourceCulture);
            }
        }

        internal static string TimeDelta {
            get {
                return ResourceManager.GetString("TimeDelta", _resourceCulture);
            }
        }
        
        internal static string TimeDeltaToolTip {
            get {
                return ResourceManager.GetString("TimeDeltaToolTip", _resourceCulture);
            }
        }
        
        internal static string tIToolTip {
            get {
                return ResourceManager.GetString("tIToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// System.Diagnostics is not imported here, so Trace clashes with nothing now. If that
        /// namespace were imported, the simple name Trace inside this class would still resolve to
        /// this property.
        /// </summary>
        internal static string Trace {
            get {
                return ResourceManager.GetString("Trace", _resourceCulture);
            }
        }
        
        internal static string TracedHopsFormat {
            get {
                return ResourceManager.GetString("TracedHopsFormat", _resourceCulture);
            }
        }
        
        internal static string TracerouteTimedOutFormat {
            get {
                return ResourceManager.GetString("TracerouteTimedOutFormat", _resourceCulture);
            }
        }
        
        internal static string TX {
            get {
                return ResourceManager.GetString("TX", _resourceCulture);
            }
        }
        
        internal static string TXToolTip {
            get {
                return ResourceManager.GetString("TXToolTip", _resourceCulture);
            }
        }
        
        internal static string UpTime {
            get {
                return ResourceManager.GetString("UpTime", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the rest, this getter does a fresh lookup on each read, so a Culture change made
        /// after an earlier read shows on the next one.
        /// </summary>
        internal static string UpTimeToolTip {
            get {
                return ResourceManager.GetString("UpTimeToolTip", _resourceCulture);
            }
        }
    }
}
