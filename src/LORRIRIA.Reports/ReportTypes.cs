using System;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// The kinds of report, as the repository and the windows tell them apart.
    /// </summary>
    public enum ReportType
    {
        Report,
        Graph,
        Grid,
        Statistics,
        CollectionHeader,
        Stats = Statistics,
    }

    /// <summary>
    /// The reports a workflow creates.
    /// </summary>
    [Flags]
    public enum ReportCreationTypes
    {
        None = 0,
        Graph = 1,
        Grid = 2,
        Statistics = 4,
    }

    /// <summary>
    /// Where a workflow saves the reports it creates.
    /// </summary>
    [Flags]
    public enum ReportSaveLocations
    {
        None = 0,
        File = 1,
        Database = 2,
    }

    /// <summary>
    /// Where a report was last saved.
    /// </summary>
    public enum SaveDestination
    {
        Database,
        File,
        Collection,
    }

    /// <summary>
    /// Where a graph line's label sits relative to the line.
    /// </summary>
    public enum GraphLineLabelPosition
    {
        TopLeft = 0,
        TopRight = TopLeft, // one place: above a horizontal line, left of a vertical one (the panels offer it as Top or Left)
        BottomRight = 2,
        Horizontal = 3,
    }

    /// <summary>
    /// Stacking order of the graph's own elements.
    /// </summary>
    public enum ZIndex
    {
        GraphDateRange = 10,
    }

    /// <summary>
    /// Something whose changes since it was last saved are tracked.
    /// </summary>
    public interface IReportModifications
    {
        bool Modified { get; }
    }
}
