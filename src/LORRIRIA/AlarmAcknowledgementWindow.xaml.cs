/*
 * Code-behind for the acknowledgement window; OK_Click sets DialogResult to true, reporting
 * acceptance to whoever opened the window as a dialog.
 */
using System.Windows;
using MTControls;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for AlarmAcknowledgementWindow.xaml
    /// </summary>
    public partial class AlarmAcknowledgementWindow : IconlessWindow
    {
        public AlarmAcknowledgementWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
