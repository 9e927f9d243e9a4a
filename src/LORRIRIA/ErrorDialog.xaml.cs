/*
 * Dialog window that hides instead of closing, so the same instance can be shown again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace LORRIRIA
{
    public partial class ErrorDialog : MTControls.IconlessWindow
    {
        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close keeps the window alive, and Hide only makes it invisible.
            e.Cancel = true;
            Hide();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Close runs OnClosing, so this command also just hides the window.
            Close();
        }

        public ErrorDialog()
        {
            InitializeComponent();
        }
    }
}
