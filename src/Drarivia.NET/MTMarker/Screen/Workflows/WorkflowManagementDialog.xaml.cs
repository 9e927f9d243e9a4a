using System.Windows;
using System.Windows.Controls;
using MTControls;

namespace LORRIRIA.Workflows.UI
{
    /// <summary>
    /// Interaction logic for WorkflowManagementDialog.xaml
    /// </summary>
    public partial class WorkflowManagementDialog : IconlessWindow
    {
    }
}
