namespace LORRIRIA
{
    /// <summary>
    /// Where the main window keeps the layout of its docking windows.
    /// </summary>
    public static class LayoutManager
    {
        /// <summary>The layout file's name in the preferences folder.</summary>
        public const string LayoutFileName = "DockLayout.xml";
    }
}
