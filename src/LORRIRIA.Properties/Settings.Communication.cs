/*
 * Declares user-scoped settings for outgoing mail, a host name and an error-report address. Each
 * setting is stored through the settings base class's string-keyed indexer under its own property
 * name. Reads cast the stored object back to the declared type, and writes store the value under
 * the same key. When a user has saved nothing, the value comes from the default given in the
 * attribute.
 */
namespace LORRIRIA.Properties {
    
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// User-scoped means each Windows user has their own saved value, written to that user's
        /// configuration when the settings are saved. The default "0" is converted to an int.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int EmailConfigType {
            get {
                // The unboxing cast needs an int in the store; a value of another type makes it
                // throw InvalidCastException.
                return ((int)(this["EmailConfigType"]));
            }
            set {
                // Setting the indexer raises the settings' property-changed notification for this
                // key.
                this["EmailConfigType"] = value;
            }
        }
        
        /// <summary>
        /// The empty-string default means the getter gives "" rather than null until a value is
        /// set.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SMTPServerName {
            get {
                return ((string)(this["SMTPServerName"]));
            }
            set {
                this["SMTPServerName"] = value;
            }
        }
        
        /// <summary>
        /// The default port of 25 applies until a user value is saved; no range check is made here,
        /// so any int is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public int SMTPPort {
            get {
                return ((int)(this["SMTPPort"]));
            }
            set {
                this["SMTPPort"] = value;
            }
        }
        
        /// <summary>
        /// The default "False" is parsed into the bool false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SMTPUseSSL {
            get {
                return ((bool)(this["SMTPUseSSL"]));
            }
            set {
                this["SMTPUseSSL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SMTPUsername {
            get {
                return ((string)(this["SMTPUsername"]));
            }
            set {
                this["SMTPUsername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SMTPFromAddress {
            get {
                return ((string)(this["SMTPFromAddress"]));
            }
            set {
                this["SMTPFromAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExchangeServerUrl {
            get {
                return ((string)(this["ExchangeServerUrl"]));
            }
            set {
                this["ExchangeServerUrl"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to "localhost" until a user value is saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("localhost")]
        public string InteropHostName {
            get {
                return ((string)(this["InteropHostName"]));
            }
            set {
                this["InteropHostName"] = value;
            }
        }
        
        /// <summary>
        /// The default address can be replaced per user, since this setting is user-scoped too.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://errors.vendor.example/reporting/errpt.php")]
        public string ErrorReportUrl {
            get {
                return ((string)(this["ErrorReportUrl"]));
            }
            set {
                this["ErrorReportUrl"] = value;
            }
        }
    }
}
