/*
 * Code-behind for a settings UserControl that only loads its XAML layout and has no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Media.Animation;
using VelleNix;

namespace LORRIRIA.Workflows.UI
{
    /// <summary>
    /// Interaction logic for WorkflowSettingsPanel.xaml
    /// </summary>
    public partial class WorkflowSettingsPanel : UserControl
    {
        public WorkflowSettingsPanel()
        {
            InitializeComponent();
        }

    }
}
