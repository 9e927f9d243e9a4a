/*
 * Code-behind for a window that mirrors the list's selection into the view model's
 * SelectedWorkflows collection, applying each change as it happens.
 */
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
        public WorkflowManagementDialog()
        {
            InitializeComponent();
        }

        private void Workflows_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast throws unless DataContext is a WorkflowManagementVM. Because only the
            // changes are applied, SelectedWorkflows matches the list only if the two start out in
            // step, and every changed item must be a WorkFlow.
            var selected = ((VMs.WorkflowManagementVM)DataContext).SelectedWorkflows;
            foreach (WorkFlow workflow in e.RemovedItems)
            {
                selected.Remove(workflow);
            }
            foreach (WorkFlow workflow in e.AddedItems)
            {
                selected.Add(workflow);
            }
        }
    }
}
