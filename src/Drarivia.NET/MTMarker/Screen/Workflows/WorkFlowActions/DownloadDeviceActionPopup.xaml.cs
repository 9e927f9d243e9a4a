/*
 * Code-behind for a popup UserControl that loads its XAML layout. Its mouse-down handler marks the
 * event handled, so the bubbling event stops before it reaches parent elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA.Workflows.UI.WorkFlowActions
{
    /// <summary>
    /// Interaction logic for DownloadDeviceActionPopup.xaml
    /// </summary>
    public partial class DownloadDeviceActionPopup : UserControl
    {
        public DownloadDeviceActionPopup()
        {
            InitializeComponent();
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
