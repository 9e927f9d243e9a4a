namespace LORRIRIA.PrivateLabel.uiresources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new MTControls.CustomResourceManager("LORRIRIA.PrivateLabel.uiresources.Resources", typeof(Resources).Assembly);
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
        
        internal static string dalroviaCompanyCode {
            get {
                return ResourceManager.GetString("dalroviaCompanyCode", resourceCulture);
            }
        }
        
        internal static string dalroviaIclassXtWindowsDLL {
            get {
                return ResourceManager.GetString("dalroviaIclassXtWindowsDLL", resourceCulture);
            }
        }
        
        internal static string sp1000RtTemp {
            get {
                return ResourceManager.GetString("sp1000RtTemp", resourceCulture);
            }
        }
        
        internal static string sp100RtTemp {
            get {
                return ResourceManager.GetString("sp100RtTemp", resourceCulture);
            }
        }
        
        internal static string sp15 {
            get {
                return ResourceManager.GetString("sp15", resourceCulture);
            }
        }
        
        internal static string sp25 {
            get {
                return ResourceManager.GetString("sp25", resourceCulture);
            }
        }
        
        internal static string sp25Volt {
            get {
                return ResourceManager.GetString("sp25Volt", resourceCulture);
            }
        }
        
        internal static string sp300RtTemp {
            get {
                return ResourceManager.GetString("sp300RtTemp", resourceCulture);
            }
        }
        
        internal static string sp30RtTemp {
            get {
                return ResourceManager.GetString("sp30RtTemp", resourceCulture);
            }
        }
        
        internal static string sp30V {
            get {
                return ResourceManager.GetString("sp30V", resourceCulture);
            }
        }
        
        internal static string sp32 {
            get {
                return ResourceManager.GetString("sp32", resourceCulture);
            }
        }
        
        internal static string sp500RtTemp {
            get {
                return ResourceManager.GetString("sp500RtTemp", resourceCulture);
            }
        }
        
        internal static string spablvdlv {
            get {
                return ResourceManager.GetString("spablvdlv", resourceCulture);
            }
        }
        
        internal static string spclass_Shock {
            get {
                return ResourceManager.GetString("spclass_Shock", resourceCulture);
            }
        }
        
        internal static string spclassShock {
            get {
                return ResourceManager.GetString("spclassShock", resourceCulture);
            }
        }
        
        internal static string spclthts {
            get {
                return ResourceManager.GetString("spclthts", resourceCulture);
            }
        }
        
        internal static string sphltsTempRevOdd {
            get {
                return ResourceManager.GetString("sphltsTempRevOdd", resourceCulture);
            }
        }
        
        internal static string spiclassMulti {
            get {
                return ResourceManager.GetString("spiclassMulti", resourceCulture);
            }
        }
        
        internal static string spiclassQML {
            get {
                return ResourceManager.GetString("spiclassQML", resourceCulture);
            }
        }
        
        internal static string spicRtemp {
            get {
                return ResourceManager.GetString("spicRtemp", resourceCulture);
            }
        }
        
        internal static string spicRtemps {
            get {
                return ResourceManager.GetString("spicRtemps", resourceCulture);
            }
        }
        
        internal static string spicRThRTemp {
            get {
                return ResourceManager.GetString("spicRThRTemp", resourceCulture);
            }
        }
        
        internal static string spicTemps {
            get {
                return ResourceManager.GetString("spicTemps", resourceCulture);
            }
        }
        
        internal static string splthts30 {
            get {
                return ResourceManager.GetString("splthts30", resourceCulture);
            }
        }
        
        internal static string splthts30CM {
            get {
                return ResourceManager.GetString("splthts30CM", resourceCulture);
            }
        }
        
        internal static string splthts30MM {
            get {
                return ResourceManager.GetString("splthts30MM", resourceCulture);
            }
        }
        
        internal static string splthtsPairC {
            get {
                return ResourceManager.GetString("splthtsPairC", resourceCulture);
            }
        }
        
        internal static string splthtsPrTemp {
            get {
                return ResourceManager.GetString("splthtsPrTemp", resourceCulture);
            }
        }
        
        internal static string splthtsShockC {
            get {
                return ResourceManager.GetString("splthtsShockC", resourceCulture);
            }
        }
        
        internal static string splthtsTCs {
            get {
                return ResourceManager.GetString("splthtsTCs", resourceCulture);
            }
        }
        
        internal static string splthtsTemp {
            get {
                return ResourceManager.GetString("splthtsTemp", resourceCulture);
            }
        }
        
        internal static string splthtsTempRevEven {
            get {
                return ResourceManager.GetString("splthtsTempRevEven", resourceCulture);
            }
        }
        
        internal static string splthtsThermo {
            get {
                return ResourceManager.GetString("splthtsThermo", resourceCulture);
            }
        }
        
        internal static string splthtsThermoC {
            get {
                return ResourceManager.GetString("splthtsThermoC", resourceCulture);
            }
        }
        
        internal static string spLTMv2 {
            get {
                return ResourceManager.GetString("spLTMv2", resourceCulture);
            }
        }
        
        internal static string spltsThermoC {
            get {
                return ResourceManager.GetString("spltsThermoC", resourceCulture);
            }
        }
        
        internal static string spmulPrVolt {
            get {
                return ResourceManager.GetString("spmulPrVolt", resourceCulture);
            }
        }
        
        internal static string spPCBCh4 {
            get {
                return ResourceManager.GetString("spPCBCh4", resourceCulture);
            }
        }
        
        internal static string spPowerm4 {
            get {
                return ResourceManager.GetString("spPowerm4", resourceCulture);
            }
        }
        
        internal static string spprIclassPrTemp {
            get {
                return ResourceManager.GetString("spprIclassPrTemp", resourceCulture);
            }
        }
        
        internal static string spprTempName1 {
            get {
                return ResourceManager.GetString("spprTempName1", resourceCulture);
            }
        }
        
        internal static string spprTempName2 {
            get {
                return ResourceManager.GetString("spprTempName2", resourceCulture);
            }
        }
        
        internal static string sppvTC {
            get {
                return ResourceManager.GetString("sppvTC", resourceCulture);
            }
        }
        
        internal static string spRhithtemp {
            get {
                return ResourceManager.GetString("spRhithtemp", resourceCulture);
            }
        }
        
        internal static string spSeriesC {
            get {
                return ResourceManager.GetString("spSeriesC", resourceCulture);
            }
        }
        
        internal static string spseriesCTemp {
            get {
                return ResourceManager.GetString("spseriesCTemp", resourceCulture);
            }
        }
        
        internal static string spshockLoggers {
            get {
                return ResourceManager.GetString("spshockLoggers", resourceCulture);
            }
        }
        
        internal static string spshockName1 {
            get {
                return ResourceManager.GetString("spshockName1", resourceCulture);
            }
        }
        
        internal static string spshockName2 {
            get {
                return ResourceManager.GetString("spshockName2", resourceCulture);
            }
        }
        
        internal static string spshockName3 {
            get {
                return ResourceManager.GetString("spshockName3", resourceCulture);
            }
        }
        
        internal static string spshockName4 {
            get {
                return ResourceManager.GetString("spshockName4", resourceCulture);
            }
        }
        
        internal static string spshockRangeFormat {
            get {
                return ResourceManager.GetString("spshockRangeFormat", resourceCulture);
            }
        }
        
        internal static string sptc {
            get {
                return ResourceManager.GetString("sptc", resourceCulture);
            }
        }
        
        internal static string spTempRHLoggers {
            get {
                return ResourceManager.GetString("spTempRHLoggers", resourceCulture);
            }
        }
        
        internal static string spVmA2 {
            get {
                return ResourceManager.GetString("spVmA2", resourceCulture);
            }
        }
        
        internal static string spVmA4 {
            get {
                return ResourceManager.GetString("spVmA4", resourceCulture);
            }
        }
        
        internal static string spvoltL {
            get {
                return ResourceManager.GetString("spvoltL", resourceCulture);
            }
        }
    }
}
