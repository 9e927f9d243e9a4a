/*
 * Code-behind for a diagnostics control whose one action copies its model and configuration text
 * to the clipboard.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Interaction logic for DevicePropertiesDiagnostics.xaml
    /// </summary>
    public partial class DevicePropertiesDiagnostics : UserControl
    {
        public DevicePropertiesDiagnostics()
        {
            InitializeComponent();
        }

        private void btnCopyDebug_Click(object sender, RoutedEventArgs e)
        {
            // Puts the model text first, then a newline, then the configuration text, all as one
            // clipboard entry.
            Clipboard.SetText(txtModelInfo.Text + "\n" + txtConfigInfo.Text);
        }
    }
}
