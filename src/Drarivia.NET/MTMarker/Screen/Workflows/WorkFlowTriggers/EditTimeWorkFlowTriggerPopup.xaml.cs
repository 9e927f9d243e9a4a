/*
 * Code-behind for a trigger popup UserControl that loads its XAML layout. Its mouse-down handler
 * marks the event handled, so the bubbling event stops before it reaches parent elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA.Workflows.UI.WorkFlowTriggers
{
    /// <summary>
    /// Interaction logic for EditTimeWorkFlowTriggerPopup.xaml
    /// </summary>
    public partial class EditTimeWorkFlowTriggerPopup : UserControl
    {
        public EditTimeWorkFlowTriggerPopup()
        {
            InitializeComponent();
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
