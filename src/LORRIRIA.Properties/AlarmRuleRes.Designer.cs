namespace LORRIRIA.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AlarmRuleRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new MTControls.CustomResourceManager("LORRIRIA.Properties.AlarmRuleRes", typeof(AlarmRuleRes).Assembly);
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
        
        internal static string AlarmRuleAcknowledgedByUserFormat {
            get {
                return ResourceManager.GetString("AlarmRuleAcknowledgedByUserFormat", resourceCulture);
            }
        }
        
        internal static string AnyDeviceAlarmConditionFormat {
            get {
                return ResourceManager.GetString("AnyDeviceAlarmConditionFormat", resourceCulture);
            }
        }
        
        internal static string ConfirmClearAllAlarmRules {
            get {
                return ResourceManager.GetString("ConfirmClearAllAlarmRules", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteAlarmRule {
            get {
                return ResourceManager.GetString("ConfirmDeleteAlarmRule", resourceCulture);
            }
        }
        
        internal static string NoReadingsTriggerFormat {
            get {
                return ResourceManager.GetString("NoReadingsTriggerFormat", resourceCulture);
            }
        }
        
        internal static string NoReadingsTriggerTimeFormat {
            get {
                return ResourceManager.GetString("NoReadingsTriggerTimeFormat", resourceCulture);
            }
        }
        
        internal static string ThresholdTriggerDescFormat {
            get {
                return ResourceManager.GetString("ThresholdTriggerDescFormat", resourceCulture);
            }
        }
        
        internal static string ThresholdTriggerLastTimeFormat {
            get {
                return ResourceManager.GetString("ThresholdTriggerLastTimeFormat", resourceCulture);
            }
        }
    }
}
