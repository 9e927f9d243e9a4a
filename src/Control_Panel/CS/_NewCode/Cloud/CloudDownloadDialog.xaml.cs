/*
 * Cancel closes the dialog with no result set, while OK sets the result to true before closing, so
 * ShowDialog returns true only for OK.
 */
using MTControls;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Cloud
{
    public partial class CloudDownloadDialog : IconlessWindow
    {
        public CloudDownloadDialog()
        {
            InitializeComponent();

            btnCancel.Click += delegate { Close(); };
            btnOK.Click += delegate 
            {
                DialogResult = true;
                Close();
            };
        }
    }
}
