/*
 * Defines the report ribbon's commands as lazily built static objects, plus a converter that turns
 * a report into an editable flag. Each command property follows one pattern. On first read it
 * constructs a RibbonCommand owned by the Ribbon type, optionally attaches a multi-key shortcut,
 * and binds localized hotkey strings onto named tooltip properties through LocalizationHelpers.
 * Later reads return the cached object. The static fields are the only shared state, and nothing
 * here resets them. ReportEditableToBoolConverter is a one-way WPF converter offered through a
 * shared instance for bindings.
 */
namespace LORRIRIA 
{
    using System.Windows.Input;

    using ActiproSoftware.Windows.Controls.Ribbon;
    using ActiproSoftware.Windows.Controls.Ribbon.Input;

    using LORRIRIA.Helper_Classes;

	using LocalizedStrings = LORRIRIA.Reports.LocalizedStrings;
	
    /// <summary>
    /// Static, so ribbon buttons and command bindings anywhere in the UI can refer to the same
    /// command objects through these properties. The class carries no instance state.
    /// </summary>
    public static class ReportCommands
    {
        /// <summary>
        /// Backing caches for the properties below. Each stays null until its property is first
        /// read and is never cleared afterwards. The field behind GenerateGrid is named
        /// generatedGrid.
        /// </summary>
        private static RibbonCommand newGraph;
        private static RibbonCommand newGrid;
        private static RibbonCommand newStatistics;
        private static RibbonCommand reportProperties;
        private static RibbonCommand exportToExcel;
        private static RibbonCommand exportSelectedToExcel;
        private static RibbonCommand selectLikeChannels;
        private static RibbonCommand toggleChannelVisibility;
        private static RibbonCommand manageMathChannels;
        private static RibbonCommand reportDeviceProperties;
        private static RibbonCommand removeChannel;
        private static RibbonCommand addPointAnnotation;
        private static RibbonCommand generateGraph;
        private static RibbonCommand generatedGrid;
        private static RibbonCommand generateStatistics;
        private static RibbonCommand manageStatistics;
        private static RibbonCommand setCoolingFlags;

        public static RibbonCommand NewGraph
        {
            get
            {
                // The null check means construction, gesture registration and tooltip binding
                // happen only when the field is still unset. Running them again on a cached
                // command would add the same gesture to its InputGestures a second time.
                if (newGraph == null)
                {
                    // The fourth and fifth constructor arguments carry the localized text from
                    // ReportCtrl_Lang, and the remaining string arguments are passed empty. Most
                    // commands below use the same argument layout.
                    newGraph = new RibbonCommand("NewGraphCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.New_Graph, ReportCtrl_Lang.New_Graph_Desc, string.Empty);
                    // Registers a two-step shortcut: with Ctrl held, N followed by G. All three
                    // New commands share the N prefix and differ only in the second key (G, D, S),
                    // so their sequences do not overlap.
                    newGraph.InputGestures.Add(new MultiKeyGesture(new[] { Key.N, Key.G }, ModifierKeys.Control));
                    // Binds by property name, so the string must match a property on the command
                    // exactly. Here TooltipTitle receives the Hotkey label and TooltipDescription
                    // the hotkey value.
                    LocalizationHelpers.BindLocalizedStringToObject(newGraph, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(newGraph, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return newGraph;
            }
        }


        /// <summary>
        /// Same pattern as NewGraph, with the shortcut Ctrl plus N then D, because N then G already
        /// belongs to NewGraph.
        /// </summary>
        public static RibbonCommand NewGrid
        {
            get
            {
                if (newGrid == null)
                {
                    newGrid = new RibbonCommand("NewGridCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.New_Grid, ReportCtrl_Lang.New_Grid_Desc, string.Empty);
                    newGrid.InputGestures.Add(new MultiKeyGesture(new[] { Key.N, Key.D }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(newGrid, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(newGrid, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return newGrid;
            }
        }

        public static RibbonCommand NewStatistics
        {
            get
            {
                if (newStatistics == null)
                {
                    newStatistics = new RibbonCommand("NewStatisticsCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.New_Statistics, ReportCtrl_Lang.New_Statistics_Desc, string.Empty);
                    // Third shortcut under the Ctrl+N prefix, finished by S.
                    newStatistics.InputGestures.Add(new MultiKeyGesture(new[] { Key.N, Key.S }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(newStatistics, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(newStatistics, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return newStatistics;
            }
        }

        /// <summary>
        /// Has no shortcut, unlike the three New commands above it.
        /// </summary>
        public static RibbonCommand ReportProperties
        {
            get
            {
                if (reportProperties == null)
                {
                    reportProperties = new RibbonCommand("ReportPropertiesCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.Report_Properties, ReportCtrl_Lang.Report_Properties_Desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(reportProperties, "TooltipTitle", LocalizedStrings.Hotkey);
                    // This command puts Hotkey_Description into TooltipDescription and HotkeyValue
                    // into TooltipFooterDescription. Most commands below use the reverse pairing,
                    // so copying this block instead of another changes which text appears in which
                    // tooltip slot.
                    LocalizationHelpers.BindLocalizedStringToObject(reportProperties, "TooltipDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(reportProperties, "TooltipFooterDescription", LocalizedStrings.HotkeyValue);
                }
                return reportProperties;
            }
        }

        public static RibbonCommand ExportToExcel
        {
            get
            {
                if (exportToExcel == null)
                {
                    exportToExcel = new RibbonCommand("ExportToExcelCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.Export_To_Excel, ReportCtrl_Lang.Export_To_Excel_Desc, string.Empty);
                    // The shortcut repeats its key: with Ctrl held, E is pressed twice in
                    // sequence.
                    exportToExcel.InputGestures.Add(new MultiKeyGesture(new[] { Key.E, Key.E }, ModifierKeys.Control));
                    LocalizationHelpers.BindLocalizedStringToObject(exportToExcel, "TooltipTitle", LocalizedStrings.Hotkey);
                    // Each of these three calls targets a different property, so their order does
                    // not change the result.
                    LocalizationHelpers.BindLocalizedStringToObject(exportToExcel, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(exportToExcel, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return exportToExcel;
            }
        }

        public static RibbonCommand ExportSelectedToExcel
        {
            get
            {
                if (exportSelectedToExcel == null)
                {
                    // All text arguments are empty, so the only strings this command carries come
                    // from the tooltip bindings that follow. SelectLikeChannels and
                    // ToggleChannelVisibility are built the same way.
                    exportSelectedToExcel = new RibbonCommand("ExportSelectedToExcelCommand", typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(exportSelectedToExcel, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(exportSelectedToExcel, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(exportSelectedToExcel, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return exportSelectedToExcel;
            }
        }

        public static RibbonCommand SelectLikeChannels
        {
            get
            {
                if (selectLikeChannels == null)
                {
                    // Constructed like ExportSelectedToExcel, with empty text arguments and no
                    // shortcut.
                    selectLikeChannels = new RibbonCommand("SelectLikeChannelsCommand", typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(selectLikeChannels, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(selectLikeChannels, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(selectLikeChannels, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return selectLikeChannels;
            }
        }

        public static RibbonCommand ToggleChannelVisibility
        {
            get
            {
                if (toggleChannelVisibility == null)
                {
                    // Also built with empty text arguments, so it relies on the three tooltip
                    // bindings for any visible strings.
                    toggleChannelVisibility = new RibbonCommand("ToggleChannelVisibilityCommand", typeof(Ribbon), string.Empty, string.Empty, string.Empty, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(toggleChannelVisibility, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(toggleChannelVisibility, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(toggleChannelVisibility, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return toggleChannelVisibility;
            }
        }

        public static RibbonCommand ManageMathChannels
        {
            get
            {
                if (manageMathChannels == null)
                {
                    // Takes its title and description from ReportCtrl_Lang and adds the same three
                    // tooltip bindings as the export commands, without a shortcut.
                    manageMathChannels = new RibbonCommand("ManageMathChannelsCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.Manage_Math_Channels, ReportCtrl_Lang.Manage_Math_Channels_Desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageMathChannels, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(manageMathChannels, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(manageMathChannels, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return manageMathChannels;
            }
        }

        public static RibbonCommand ReportDeviceProperties
        {
            get
            {
                if (reportDeviceProperties == null)
                {
                    // Follows the ManageMathChannels pattern, using the Device_Properties text
                    // pair.
                    reportDeviceProperties = new RibbonCommand("ReportDevicePropertiesCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.Device_Properties, ReportCtrl_Lang.Device_Properties_Desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(reportDeviceProperties, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(reportDeviceProperties, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(reportDeviceProperties, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return reportDeviceProperties;
            }
        }

        public static RibbonCommand RemoveChannel
        {
            get
            {
                if (removeChannel == null)
                {
                    // Same no-shortcut pattern, using the Remove_Channel text pair.
                    removeChannel = new RibbonCommand("RemoveChannelCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.Remove_Channel, ReportCtrl_Lang.Remove_Channel_Desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(removeChannel, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(removeChannel, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(removeChannel, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return removeChannel;
            }
        }

        public static RibbonCommand AddPointAnnotation
        {
            get
            {
                if (addPointAnnotation == null)
                {
                    // Same no-shortcut pattern, using the Add_Point_Annotation text pair.
                    addPointAnnotation = new RibbonCommand("AddPointAnnotationCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.Add_Point_Annotation, ReportCtrl_Lang.Add_Point_Annotation_Desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(addPointAnnotation, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(addPointAnnotation, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(addPointAnnotation, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return addPointAnnotation;
            }
        }
        
        public static RibbonCommand GenerateGraph
        {
            get
            {
                if (generateGraph == null)
                {
                    // Shares its title and description with NewGraph but has its own command name
                    // and no input gesture. As a result, the Ctrl+N, G sequence reaches NewGraph
                    // and not this command.
                    generateGraph = new RibbonCommand("GenerateGraphCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.New_Graph, ReportCtrl_Lang.New_Graph_Desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(generateGraph, "TooltipTitle", LocalizedStrings.Hotkey);
                    // Adds a fourth binding to a property named TooltipTitlev, passing
                    // ReportCtrl_Lang.New with one space appended. The same call appears in
                    // GenerateGrid, GenerateStatistics and ManageStatistics.
                    LocalizationHelpers.BindLocalizedStringToObject(generateGraph, "TooltipTitlev", ReportCtrl_Lang.New + " ");
                    LocalizationHelpers.BindLocalizedStringToObject(generateGraph, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(generateGraph, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return generateGraph;
             }
        }

        public static RibbonCommand GenerateGrid
        {
            get
            {
                // The backing field here is generatedGrid, while the property and command name use
                // Generate. The text arguments match NewGrid.
                if (generatedGrid == null)
                {
                    generatedGrid = new RibbonCommand("GenerateGridCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.New_Grid, ReportCtrl_Lang.New_Grid_Desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(generatedGrid, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(generatedGrid, "TooltipTitlev", ReportCtrl_Lang.New + " ");
                    LocalizationHelpers.BindLocalizedStringToObject(generatedGrid, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(generatedGrid, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return generatedGrid;
            }
        }

        public static RibbonCommand GenerateStatistics
        {
            get
            {
                if (generateStatistics == null)
                {
                    // Pairs with NewStatistics the same way GenerateGraph pairs with NewGraph:
                    // same text, separate command, no shortcut.
                    generateStatistics = new RibbonCommand("GenerateStatisticsCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.New_Statistics, ReportCtrl_Lang.New_Statistics_Desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(generateStatistics, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(generateStatistics, "TooltipTitlev", ReportCtrl_Lang.New + " ");
                    LocalizationHelpers.BindLocalizedStringToObject(generateStatistics, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(generateStatistics, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return generateStatistics;
             }
        }

        public static RibbonCommand ManageStatistics
        {
            get
            {
                if (manageStatistics == null)
                {
                    // Text comes from the Manage and Manage_desc entries rather than a
                    // statistics-specific pair. The TooltipTitlev binding below still uses
                    // ReportCtrl_Lang.New.
                    manageStatistics = new RibbonCommand("ManageStatisticsCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.Manage, ReportCtrl_Lang.Manage_desc, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(manageStatistics, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(manageStatistics, "TooltipTitlev", ReportCtrl_Lang.New + " ");
                    LocalizationHelpers.BindLocalizedStringToObject(manageStatistics, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(manageStatistics, "TooltipDescription", LocalizedStrings.HotkeyValue);
                }
                return manageStatistics;
             }
        }

        public static RibbonCommand SetCoolingFlags
        {
            get
            {
                if (setCoolingFlags == null)
                {
                    // The description argument is Set_Cycle_Cooling_Signal_Points rather than a
                    // _Desc entry like the other commands use.
                    setCoolingFlags = new RibbonCommand("SetCoolingFlagsCommand", typeof(Ribbon), string.Empty, ReportCtrl_Lang.Set_Cycle_Cooling_Flags, ReportCtrl_Lang.Set_Cycle_Cooling_Signal_Points, string.Empty);
                    LocalizationHelpers.BindLocalizedStringToObject(setCoolingFlags, "TooltipTitle", LocalizedStrings.Hotkey);
                    LocalizationHelpers.BindLocalizedStringToObject(setCoolingFlags, "TooltipFooterDescription", LocalizedStrings.Hotkey_Description);
                    LocalizationHelpers.BindLocalizedStringToObject(setCoolingFlags, "TooltipDescription", LocalizedStrings.HotkeyValue);
                } 
                return setCoolingFlags;
            }
        }
    }


	public sealed partial class ReportEditableToBoolConverter : System.Windows.Data.IValueConverter
	{
		/// <summary>
		/// Created when the type initializes. Convert reads only its arguments and no fields, so
		/// this one object can serve every binding that uses it.
		/// </summary>
		private static readonly ReportEditableToBoolConverter instance = new ReportEditableToBoolConverter();

		/// <summary>
		/// Returns the shared converter created above. The class still has an accessible default
		/// constructor, so other instances can also be made.
		/// </summary>
		public static ReportEditableToBoolConverter Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Yields true only for an MTReport that is neither locked nor read-only. Any other input,
		/// including null or an object of another type, yields false.
		/// </summary>
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The as cast turns an object of another type into null, so a wrong type and a null
			// value both take the false branch below.
			var report = value as LORRIRIA.Reports.MTReport;
			if (report == null)
			{
				return false;
			}

			// Both flags must be false for true. For example, IsLocked false with IsReadOnly true
			// gives false, and only false with false gives true. The bool is returned boxed as
			// object.
			return (!report.IsLocked && !report.IsReadOnly) ? true : false;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Converting back is not implemented: calling it always throws NotSupportedException,
			// so this converter only suits bindings that flow from source to target.
			throw new System.NotSupportedException();
		}
	}
}
