using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Docking;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    /// <summary>
    /// A document window showing a report (its graph, data grid or statistics), titled after it.
    /// </summary>
    public class ReportWindow : DocumentWindow
    {
        public ReportWindow(DockSite dockSite, MTReport report)
            : base(dockSite)
        {
            ReportItem = report;
            DataContext = report; // the graph's scroll restriction finds its graph through the chart's data context
            Content = report.Content;
            SetBinding(TitleProperty, new Binding("Title") { Source = report });
        }

        public MTReport ReportItem { get; private set; }

        /// <summary>
        /// Closes the window, also from its tab's menu: its report lets go of its view, so that it can be shown again, and
        /// leaves the cache, as Close does.
        /// </summary>
        public override void Close()
        {
            base.Close();
            Content = null;
            ReportItem.PurgeFromCache();
        }
    }

    /// <summary>
    /// A document window showing something that is not edited (an audit trail, diagnostics, messages).
    /// </summary>
    public class ReadOnlyDocumentWindow : DocumentWindow
    {
        public ReadOnlyDocumentWindow(DockSite dockSite)
            : base(dockSite)
        {
        }

        public ReadOnlyDocumentWindow(DockSite dockSite, string serializationId, string title, System.Windows.Media.ImageSource imageSource, object content)
            : base(dockSite, serializationId, title, imageSource, content)
        {
        }
    }
}
