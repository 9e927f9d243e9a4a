using System.Linq;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    public partial class MainWindow
    {
        /// <summary>
        /// Shows a report of the repository in a window of its own, or brings forward the window it is open in.
        /// </summary>
        internal void OpenReport(MTReport report)
        {
            var open = dockSite.DocumentWindows.OfType<ReportWindow>().FirstOrDefault(a => a.ReportItem == report);
            if (open != null)
            {
                open.Activate();
                CurrentReport = report;
            }
            else
                GenerateReportWindow(report);
        }
    }
}
