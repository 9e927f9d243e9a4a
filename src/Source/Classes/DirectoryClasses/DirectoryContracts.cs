using LORRIRIA.Reports;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Handles an import started by dragging items from the explorer onto the directory tree.
    /// </summary>
    /// <param name="sender">The directory tree that received the drop.</param>
    /// <param name="e">The import event arguments.</param>
    public delegate void ExplorerDragImportEventHandler(DirectoryTreeView sender, ExplorerDragImportEventArgs e);

    /// <summary>
    /// A view model that exposes a collection of reports.
    /// </summary>
    public interface ICollectionViewModel
    {
        /// <summary>
        /// Gets the report collection.
        /// </summary>
        MTReportCollection Collection { get; }
    }
}
