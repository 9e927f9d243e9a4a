/*
 * Holds the graph ribbon's commands as static singletons that are created the first time they are
 * read. Each public property checks its private backing field. If the field is null, the property
 * builds a RibbonCommand owned by the Ribbon type, gives most of them three localized-string
 * bindings for ToolTip, Caption and LargeImageSource, and stores it. Later reads return that same
 * stored object. The properties share no state with each other, so they can be read in any order,
 * and the first read of each one decides when its command is created.
 */
using System.Windows;
using ActiproSoftware.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;  
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace LORRIRIA
{
    /// <summary>
    /// An implementation of static command definitions.
    /// </summary>
    public static class GraphCommands
    {

        #region Private Fields

        /// <summary>
        /// Backing fields for the command properties below. Each stays null until its property is
        /// first read, then holds the single instance that property hands out; nothing in this
        /// class sets one back to null.
        /// </summary>
        private static RibbonCommand cursorSelect;
        private static RibbonCommand boxZoom;
        private static RibbonCommand horizontalZoom;
        private static RibbonCommand verticalZoom;
        private static RibbonCommand zoomAll;
        private static RibbonCommand applyDefaultBackgroundColor;
        private static RibbonCommand applyBackgroundColor;
        private static RibbonCommand applyDefaultLineColor;
        private static RibbonCommand applyLineColor;
        private static RibbonCommand applyUnit;
        /// <summary>
        /// Backs Timeslice; TimesliceSelectTimeScale on the next line is a separate command with
        /// its own field and its own bindings.
        /// </summary>
        private static RibbonCommand timeslice;
        private static RibbonCommand timesliceSelectTimeScale;
        private static RibbonCommand setScale;
        private static RibbonCommand lockVertical;
        /// <summary>
        /// Backs the HorizontalAutoscroll property rather than a property of its own name, and the
        /// command it holds is created with the name EnableHorizontalScroll.
        /// </summary>
        private static RibbonCommand enableHorizontalScroll;
        private static RibbonCommand manageAxes;
        private static RibbonCommand addGraphAnnotation;
        private static RibbonCommand applyChannelGrouping;
        private static RibbonCommand manageValueLines;
        private static RibbonCommand manageTimeMarkers;

        #endregion //Private Fields

        #region Public Properties

        /// <summary>
        /// Gets a cursor selection command.
        /// </summary>
        public static RibbonCommand CursorSelect
        {
            // The getter follows the lazy pattern every property here repeats: the first read
            // creates and configures the command, and every later read skips the block and returns
            // the cached instance.
            get
            {
                // A null field means the command has not been built yet; once assigned, the field
                // keeps its value, so later reads skip the construction and binding steps
                // entirely.
                if (cursorSelect == null)
                {
                    // This is the only command whose first constructor argument, CursorSelectID,
                    // differs from the value used in its two text arguments, CursorSelect; the
                    // owner type is Ribbon, as for every command in this class.
                    cursorSelect = new RibbonCommand("CursorSelectID", typeof(Ribbon),
                        string.Empty, "CursorSelect",
                        "CursorSelect", string.Empty);
                    // Each call pairs a localized-string key (first argument) with the command
                    // property it feeds (second argument); because both are plain strings, a
                    // misspelled key or property name is not caught at compile time.
                    cursorSelect.BindLocalizedStringToObject("Description", "ToolTip");
                    cursorSelect.BindLocalizedStringToObject("Caption", "Caption");
                    cursorSelect.BindLocalizedStringToObject("LargeImage", "LargeImageSource");
                }
                // Returning the cached field means every ribbon control that uses CursorSelect
                // shares one command object.
                return cursorSelect;
            }
        }

        /// <summary>
        /// Gets a box zoom command
        /// </summary>
        public static RibbonCommand BoxZoom
        {
            get
            {
                if (boxZoom == null)
                {
                    // Same construction as CursorSelect, except that the first constructor
                    // argument and both text arguments all use BoxZoom.
                    boxZoom = new RibbonCommand("BoxZoom", typeof(Ribbon),
                        string.Empty, "BoxZoom",
                        "BoxZoom", string.Empty);
                    // Keys and target properties are matched by argument position only: here
                    // Description feeds ToolTip, Segment feeds Caption and Item2 feeds
                    // LargeImageSource.
                    boxZoom.BindLocalizedStringToObject("Description", "ToolTip");
                    boxZoom.BindLocalizedStringToObject("Segment", "Caption");
                    boxZoom.BindLocalizedStringToObject("Item2", "LargeImageSource");
                }
                return boxZoom;
            }
        }

        /// <summary>
        /// Gets a horizontally zoom command
        /// </summary>
        public static RibbonCommand HorizontalZoom
        {
            get
            {
                if (horizontalZoom == null)
                {
                    // Built the same way as BoxZoom, with HorizontalZoom used as the name and in
                    // both text arguments.
                    horizontalZoom = new RibbonCommand("HorizontalZoom", typeof(Ribbon),
                        string.Empty, "HorizontalZoom",
                        "HorizontalZoom", string.Empty);
                    // Key Item feeds ToolTip, Segment2 feeds Caption and Item1 feeds
                    // LargeImageSource.
                    horizontalZoom.BindLocalizedStringToObject("Item", "ToolTip");
                    horizontalZoom.BindLocalizedStringToObject("Segment2", "Caption");
                    horizontalZoom.BindLocalizedStringToObject("Item1", "LargeImageSource");
                }
                return horizontalZoom;
            }
        }

        /// <summary>
        /// Gets a vertical zoom command
        /// </summary>
        public static RibbonCommand VerticalZoom
        {
            get
            {
                if (verticalZoom == null)
                {
                    // Constructed like the other zoom commands, using VerticalZoom as the name and
                    // in both text arguments.
                    verticalZoom = new RibbonCommand("VerticalZoom", typeof(Ribbon),
                        string.Empty, "VerticalZoom",
                        "VerticalZoom", string.Empty);
                    verticalZoom.BindLocalizedStringToObject("Segment1", "ToolTip");
                    verticalZoom.BindLocalizedStringToObject("Item21", "Caption");
                    verticalZoom.BindLocalizedStringToObject("Segment", "LargeImageSource");
                }
                return verticalZoom;
            }
        }

        /// <summary>
        /// Gets a zoom all command
        /// </summary>
        public static RibbonCommand ZoomAll
        {
            get
            {
                if (zoomAll == null)
                {
                    // Same construction as the zoom commands above, using ZoomAll as the name and
                    // text.
                    zoomAll = new RibbonCommand("ZoomAll", typeof(Ribbon),
                        string.Empty, "ZoomAll",
                        "ZoomAll", string.Empty);
                    // The ToolTip key passed here is the literal word string; it is a key name
                    // like the others, looked up rather than shown directly.
                    zoomAll.BindLocalizedStringToObject("string", "ToolTip");
                    zoomAll.BindLocalizedStringToObject("Item5", "Caption");
                    zoomAll.BindLocalizedStringToObject("Item6", "LargeImageSource");
                }
                return zoomAll;
            }
        }

        /// <summary>
        /// Gets a apply background color command
        /// </summary>
        public static RibbonCommand ApplyDefaultBackgroundColor
        {
            get
            {
                if (applyDefaultBackgroundColor == null)
                {
                    // Built with text arguments and bindings, unlike ApplyBackgroundColor below,
                    // which gets neither.
                    applyDefaultBackgroundColor = new RibbonCommand("ApplyDefaultBackgroundColor", typeof(Ribbon),
                        string.Empty, "ApplyDefaultBackgroundColor",
                        "ApplyDefaultBackgroundColor", string.Empty);
                    applyDefaultBackgroundColor.BindLocalizedStringToObject("Segment", "ToolTip");
                    applyDefaultBackgroundColor.BindLocalizedStringToObject("Item21", "Caption");
                    applyDefaultBackgroundColor.BindLocalizedStringToObject("Segment", "LargeImageSource");
                }
                return applyDefaultBackgroundColor;
            }
        }

        /// <summary>
        /// Gets a apply background color command
        /// </summary>
        public static RibbonCommand ApplyBackgroundColor
        {
            get
            {
                if (applyBackgroundColor == null)
                {
                    // Uses the two-argument constructor with only a name and the Ribbon owner
                    // type, and this class attaches no ToolTip, Caption or LargeImageSource
                    // bindings to it.
                    applyBackgroundColor = new RibbonCommand("ApplyBackgroundColor", typeof(Ribbon));
                }
                return applyBackgroundColor;
            }
        }

        /// <summary>
        /// Gets a apply graph line color command
        /// </summary>
        public static RibbonCommand ApplyDefaultLineColor
        {
            get
            {
                if (applyDefaultLineColor == null)
                {
                    // Like ApplyDefaultBackgroundColor, this default-color command gets text
                    // arguments and three bindings, while its companion ApplyLineColor does not.
                    applyDefaultLineColor = new RibbonCommand("ApplyDefaultLineColor", typeof(Ribbon),
                        string.Empty, "ApplyDefaultLineColor",
                        "ApplyDefaultLineColor", string.Empty);
                    applyDefaultLineColor.BindLocalizedStringToObject("Minimum", "ToolTip");
                    applyDefaultLineColor.BindLocalizedStringToObject("IconSource1", "Caption");
                    applyDefaultLineColor.BindLocalizedStringToObject("Icon", "LargeImageSource");
                }
                return applyDefaultLineColor;
            }
        }

        /// <summary>
        /// Gets a apply graph line color command
        /// </summary>
        public static RibbonCommand ApplyLineColor
        {
            get
            {
                if (applyLineColor == null)
                {
                    // Built the same way as ApplyBackgroundColor: name and owner type only, with
                    // no localized bindings added here.
                    applyLineColor = new RibbonCommand("ApplyLineColor", typeof(Ribbon));
                }
                return applyLineColor;
            }
        }

        /// <summary>
        /// Gets a apply units command
        /// </summary>
        public static RibbonCommand ApplyUnit
        {
            get
            {
                if (applyUnit == null)
                {
                    // All four text arguments are empty strings, so what this class gives the
                    // command to display comes only from the three bindings that follow.
                    applyUnit = new RibbonCommand("ApplyUnit", typeof(Ribbon),
                        string.Empty, string.Empty,
                        string.Empty, string.Empty);
                    applyUnit.BindLocalizedStringToObject("IconSource2", "ToolTip");
                    applyUnit.BindLocalizedStringToObject("IconSource", "Caption");
                    applyUnit.BindLocalizedStringToObject("IconSource3", "LargeImageSource");
                }
                return applyUnit;
            }
        }

        /// <summary>
        /// Gets a time slice command
        /// </summary>
        public static RibbonCommand Timeslice
        {
            get
            {
                if (timeslice == null)
                {
                    // Timeslice is used both as the name and in the two text arguments.
                    timeslice = new RibbonCommand("Timeslice", typeof(Ribbon),
                        string.Empty, "Timeslice",
                        "Timeslice", string.Empty);
                    timeslice.BindLocalizedStringToObject("IconSource4", "ToolTip");
                    timeslice.BindLocalizedStringToObject("IconHotSource", "Caption");
                    timeslice.BindLocalizedStringToObject("IconSource5", "LargeImageSource");
                }
                return timeslice;
            }
        }

        /// <summary>
        /// Gets a time slice select time scale command
        /// </summary>
        public static RibbonCommand TimesliceSelectTimeScale
        {
            get
            {
                if (timesliceSelectTimeScale == null)
                {
                    // The name TimesliceSelectTimeScale keeps this command distinct from
                    // Timeslice, and it is built with its own set of binding keys.
                    timesliceSelectTimeScale = new RibbonCommand("TimesliceSelectTimeScale", typeof(Ribbon),
                        string.Empty, "TimesliceSelectTimeScale",
                        "TimesliceSelectTimeScale", string.Empty);
                    timesliceSelectTimeScale.BindLocalizedStringToObject("IconSource22", "ToolTip");
                    timesliceSelectTimeScale.BindLocalizedStringToObject("IconColor", "Caption");
                    // The key IconSource is bound here for LargeImageSource and is also used for
                    // other properties of other commands in this class; each command gets its own
                    // binding even when the keys are the same.
                    timesliceSelectTimeScale.BindLocalizedStringToObject("IconSource", "LargeImageSource");
                }
                return timesliceSelectTimeScale;
            }
        }

        /// <summary>
        /// Gets a custom y axis command
        /// </summary>
        public static RibbonCommand SetScale
        {
            get
            {
                if (setScale == null)
                {
                    // Constructed with SetScale as the name and in both text arguments.
                    setScale = new RibbonCommand("SetScale", typeof(Ribbon),
                        string.Empty, "SetScale",
                        "SetScale", string.Empty);
                    setScale.BindLocalizedStringToObject("IconSource1", "ToolTip");
                    setScale.BindLocalizedStringToObject("IconHotSink", "Caption");
                    setScale.BindLocalizedStringToObject("IconSource13", "LargeImageSource");
                }
                return setScale;
            }
        }

        /// <summary>
        /// Gets a lock vertical axes command
        /// </summary>
        public static RibbonCommand LockVertical
        {
            get
            {
                if (lockVertical == null)
                {
                    // LockVertical supplies the name and both text arguments; bindings follow in
                    // the usual ToolTip, Caption, LargeImageSource order.
                    lockVertical = new RibbonCommand("LockVertical", typeof(Ribbon),
                        string.Empty, "LockVertical",
                        "LockVertical", string.Empty);
                    lockVertical.BindLocalizedStringToObject("SelectedColor", "ToolTip");
                    lockVertical.BindLocalizedStringToObject("IconLocation", "Caption");
                    lockVertical.BindLocalizedStringToObject("IconSize", "LargeImageSource");
                }
                return lockVertical;
            }
        }

        /// <summary>
        /// Gets a zoom horizontal auto scroll command
        /// </summary>
        public static RibbonCommand HorizontalAutoscroll
        {
            // Callers read HorizontalAutoscroll, but the command is stored in
            // enableHorizontalScroll and created with the name EnableHorizontalScroll, so any
            // lookup by command name has to use that string, not the property name.
            get
            {
                if (enableHorizontalScroll == null)
                {
                    enableHorizontalScroll = new RibbonCommand("EnableHorizontalScroll", typeof(Ribbon),
                        string.Empty, "EnableHorizontalScroll",
                        "EnableHorizontalScroll", string.Empty);
                    enableHorizontalScroll.BindLocalizedStringToObject("IconSource", "ToolTip");
                    enableHorizontalScroll.BindLocalizedStringToObject("SelectorHeaderText", "Caption");
                    enableHorizontalScroll.BindLocalizedStringToObject("IconSource8", "LargeImageSource");
                }
                return enableHorizontalScroll;
            }
        }

        /// <summary>
        /// Gets a manage axes command
        /// </summary>
        public static RibbonCommand ManageAxes
        {
            get
            {
                if (manageAxes == null)
                {
                    // Constructed the same way as the other named commands, using ManageAxes.
                    manageAxes = new RibbonCommand("ManageAxes", typeof(Ribbon),
                        string.Empty, "ManageAxes",
                        "ManageAxes", string.Empty);
                    manageAxes.BindLocalizedStringToObject("Text", "ToolTip");
                    manageAxes.BindLocalizedStringToObject("ValueSourcePropertyPath", "Caption");
                    manageAxes.BindLocalizedStringToObject("Message", "LargeImageSource");
                }
                return manageAxes;
            }
        }

        /// <summary>
        /// Gets a add graph annotation command
        /// </summary>
        public static RibbonCommand AddGraphAnnotation
        {
            get
            {
                if (addGraphAnnotation == null)
                {
                    // AddGraphAnnotation is used as the name and in both text arguments.
                    addGraphAnnotation = new RibbonCommand("AddGraphAnnotation", typeof(Ribbon),
                        string.Empty, "AddGraphAnnotation",
                        "AddGraphAnnotation", string.Empty);
                    addGraphAnnotation.BindLocalizedStringToObject("OptionsSource", "ToolTip");
                    addGraphAnnotation.BindLocalizedStringToObject("OptionsSourcePropertyPath", "Caption");
                    addGraphAnnotation.BindLocalizedStringToObject("ReadOnly", "LargeImageSource");
                }
                return addGraphAnnotation;
            }
        }

        /// <summary>
        /// Gets a apply channel grouping command
        /// </summary>
        public static RibbonCommand ApplyChannelGrouping
        {
            get
            {
                if (applyChannelGrouping == null)
                {
                    // Like ApplyUnit, all four text arguments are empty, so its displayable text
                    // from this class comes only from the bindings below.
                    applyChannelGrouping = new RibbonCommand("ApplyChannelGrouping", typeof(Ribbon),
                        string.Empty, string.Empty,
                        string.Empty, string.Empty);
                    applyChannelGrouping.BindLocalizedStringToObject("SelectedIndex", "ToolTip");
                    applyChannelGrouping.BindLocalizedStringToObject("SplitterFill", "Caption");
                    applyChannelGrouping.BindLocalizedStringToObject("TextLineColorInactive", "LargeImageSource");
                }
                return applyChannelGrouping;
            }
        }

        /// <summary>
        /// Gets a manage value lines command
        /// </summary>
        public static RibbonCommand ManageValueLines
        {
            get
            {
                if (manageValueLines == null)
                {
                    // Constructed with ManageValueLines as the name and in both text arguments.
                    manageValueLines = new RibbonCommand("ManageValueLines", typeof(Ribbon),
                        string.Empty, "ManageValueLines",
                        "ManageValueLines", string.Empty);
                    manageValueLines.BindLocalizedStringToObject("IconSink", "ToolTip");
                    manageValueLines.BindLocalizedStringToObject("MouseOverHintStandaloneContent", "Caption");
                    manageValueLines.BindLocalizedStringToObject("IconSource2", "LargeImageSource");
                }
                return manageValueLines;
            }
        }

        /// <summary>
        /// Gets a manage time markers command
        /// </summary>
        public static RibbonCommand ManageTimeMarkers
        {
            get
            {
                if (manageTimeMarkers == null)
                {
                    // Constructed with ManageTimeMarkers as the name and in both text arguments.
                    manageTimeMarkers = new RibbonCommand("ManageTimeMarkers", typeof(Ribbon),
                        string.Empty, "ManageTimeMarkers",
                        "ManageTimeMarkers", string.Empty);
                    // The same key, SelectedItem, feeds both ToolTip and Caption, so changing that
                    // one resource entry affects both properties of this command.
                    manageTimeMarkers.BindLocalizedStringToObject("SelectedItem", "ToolTip");
                    manageTimeMarkers.BindLocalizedStringToObject("SelectedItem", "Caption");
                    manageTimeMarkers.BindLocalizedStringToObject("IconLocation", "LargeImageSource");
                }
                // As with every property here, the stored instance is returned, so repeated reads
                // give the same command object.
                return manageTimeMarkers;
            }
        }

        #endregion //Public Properties
    }
}
