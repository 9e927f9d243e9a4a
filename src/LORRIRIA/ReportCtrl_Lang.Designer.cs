namespace LORRIRIA {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ReportCtrl_Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new MTControls.CustomResourceManager("LORRIRIA.ReportCtrl_Lang", typeof(ReportCtrl_Lang).Assembly);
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
        
        internal static string Add_Point_Annotation {
            get {
                return ResourceManager.GetString("Add_Point_Annotation", resourceCulture);
            }
        }
        
        internal static string Add_Point_Annotation_Desc {
            get {
                return ResourceManager.GetString("Add_Point_Annotation_Desc", resourceCulture);
            }
        }
        
        internal static string Device_Properties {
            get {
                return ResourceManager.GetString("Device_Properties", resourceCulture);
            }
        }
        
        internal static string Device_Properties_Desc {
            get {
                return ResourceManager.GetString("Device_Properties_Desc", resourceCulture);
            }
        }
        
        internal static string Export_To_Excel {
            get {
                return ResourceManager.GetString("Export_To_Excel", resourceCulture);
            }
        }
        
        internal static string Export_To_Excel_Desc {
            get {
                return ResourceManager.GetString("Export_To_Excel_Desc", resourceCulture);
            }
        }
        
        internal static string Manage {
            get {
                return ResourceManager.GetString("Manage", resourceCulture);
            }
        }
        
        internal static string Manage_desc {
            get {
                return ResourceManager.GetString("Manage_desc", resourceCulture);
            }
        }
        
        internal static string Manage_Math_Channels {
            get {
                return ResourceManager.GetString("Manage_Math_Channels", resourceCulture);
            }
        }
        
        internal static string Manage_Math_Channels_Desc {
            get {
                return ResourceManager.GetString("Manage_Math_Channels_Desc", resourceCulture);
            }
        }
        
        internal static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        internal static string New_Graph {
            get {
                return ResourceManager.GetString("New_Graph", resourceCulture);
            }
        }
        
        internal static string New_Graph_Desc {
            get {
                return ResourceManager.GetString("New_Graph_Desc", resourceCulture);
            }
        }
        
        internal static string New_Grid {
            get {
                return ResourceManager.GetString("New_Grid", resourceCulture);
            }
        }
        
        internal static string New_Grid_Desc {
            get {
                return ResourceManager.GetString("New_Grid_Desc", resourceCulture);
            }
        }
        
        internal static string New_Statistics {
            get {
                return ResourceManager.GetString("New_Statistics", resourceCulture);
            }
        }
        
        internal static string New_Statistics_Desc {
            get {
                return ResourceManager.GetString("New_Statistics_Desc", resourceCulture);
            }
        }
        
        internal static string Remove_Channel {
            get {
                return ResourceManager.GetString("Remove_Channel", resourceCulture);
            }
        }
        
        internal static string Remove_Channel_Desc {
            get {
                return ResourceManager.GetString("Remove_Channel_Desc", resourceCulture);
            }
        }
        
        internal static string Report_Properties {
            get {
                return ResourceManager.GetString("Report_Properties", resourceCulture);
            }
        }
        
        internal static string Report_Properties_Desc {
            get {
                return ResourceManager.GetString("Report_Properties_Desc", resourceCulture);
            }
        }
        
        internal static string Set_Cycle_Cooling_Flags {
            get {
                return ResourceManager.GetString("Set_Cycle_Cooling_Flags", resourceCulture);
            }
        }
        
        internal static string Set_Cycle_Cooling_Signal_Points {
            get {
                return ResourceManager.GetString("Set_Cycle_Cooling_Signal_Points", resourceCulture);
            }
        }
    }
}
