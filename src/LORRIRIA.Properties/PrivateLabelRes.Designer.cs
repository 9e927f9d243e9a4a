namespace LORRIRIA.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PrivateLabelRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PrivateLabelRes() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::MTControls.CustomResourceManager("LORRIRIA.Properties.PrivateLabelRes", typeof(PrivateLabelRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string HighTemperatureDataLogger {
            get {
                return ResourceManager.GetString("HighTemperatureDataLogger", resourceCulture);
            }
        }
        
        internal static string PortableTemperatureDataLogger {
            get {
                return ResourceManager.GetString("PortableTemperatureDataLogger", resourceCulture);
            }
        }
        
        internal static string PressureDataLoggerRangeFormat {
            get {
                return ResourceManager.GetString("PressureDataLoggerRangeFormat", resourceCulture);
            }
        }
        
        internal static string PressureTemperatureDataLoggerRangeFormat {
            get {
                return ResourceManager.GetString("PressureTemperatureDataLoggerRangeFormat", resourceCulture);
            }
        }
        
        internal static string PRHTempDescGarnonor {
            get {
                return ResourceManager.GetString("PRHTempDescGarnonor", resourceCulture);
            }
        }
        
        internal static string PulseDescCyviVik {
            get {
                return ResourceManager.GetString("PulseDescCyviVik", resourceCulture);
            }
        }
        
        internal static string RHTempDescGarnonor {
            get {
                return ResourceManager.GetString("RHTempDescGarnonor", resourceCulture);
            }
        }
        
        internal static string StrainGaugeRangeFormat {
            get {
                return ResourceManager.GetString("StrainGaugeRangeFormat", resourceCulture);
            }
        }
        
        internal static string SubmersibleTemperatureDataLogger {
            get {
                return ResourceManager.GetString("SubmersibleTemperatureDataLogger", resourceCulture);
            }
        }
        
        internal static string TCTempPressRecorderRangeFormat {
            get {
                return ResourceManager.GetString("TCTempPressRecorderRangeFormat", resourceCulture);
            }
        }
        
        internal static string UnventedWaterLevelDataLogger {
            get {
                return ResourceManager.GetString("UnventedWaterLevelDataLogger", resourceCulture);
            }
        }
        
        internal static string VentedWaterLevelDataLogger {
            get {
                return ResourceManager.GetString("VentedWaterLevelDataLogger", resourceCulture);
            }
        }
    }
}
