using LORRIRIA.Reports;

namespace LORRIRIA
{
    public partial class MainWindow
    {
        /// <summary>
        /// Shows a report of the repository in a window of its own.
        /// </summary>
        internal void OpenReport(MTReport report)
        {
            GenerateReportWindow(report);
        }
    }
}
