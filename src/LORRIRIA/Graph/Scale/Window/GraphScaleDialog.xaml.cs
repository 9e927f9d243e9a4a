/*
 * Dialog window for editing graph scales; its DataContext is a GraphScaleManagementVM built from
 * the given graph.
 */
using MTControls;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Interaction logic for GraphScaleDialog.xaml
    /// </summary>
    public partial class GraphScaleDialog : IconlessWindow
    {
        private MTGraph graph;
        private GraphScaleManagementVM vm;
        public GraphScaleDialog(MTGraph report)
        {
            InitializeComponent();
            graph = report;
            // One view model per dialog, initialized from the graph's state when the dialog is
            // opened.
            this.vm = new GraphScaleManagementVM(report);
            this.DataContext = vm;
        }
    }
}
