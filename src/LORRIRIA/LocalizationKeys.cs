namespace LORRIRIA
{
    /// <summary>
    /// The resource names of the dataset folder menu entries, and the command property they localize.
    /// </summary>
    internal static class TraceChartLocalizeKeyForUOM
    {
        public const string ToolTip = "Name";
        public const string Open = "Open";
        public const string AddtoNewReport = "AddToCurrentReport";
        public const string NewReport = "AddToNewReport";
        public const string Graph = "Graph";
        public const string Grid = "DataTable";
        public const string Statistics = "StatisticsView";
        public const string Moveto = "MoveToFolder";
        public const string Delete = "Delete";
        public const string DeleteFolder = "DeleteFolder";
    }

    /// <summary>
    /// The resource names of the recycle bin menu entries.
    /// </summary>
    internal static class LocalizationConstants
    {
        public const string EmptyDeletedItems_Header = "EmptyDeletedItems";
        public const string RestoreDeletedItems_Header = "RestoreDeletedItems";
        public const string RestoreReports_Header = "Restore";
    }
}

namespace LORRIRIA.Reports
{
    /// <summary>
    /// The dictionaries of the report commands' shortcut key texts.
    /// </summary>
    internal static class LocalizedStrings
    {
        public const string Hotkey = "Hotkey";
        public const string HotkeyValue = "HotkeyValue";
        public const string Hotkey_Description = "Hotkey_Description";
    }
}
