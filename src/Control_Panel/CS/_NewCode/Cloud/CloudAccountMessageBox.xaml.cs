/*
 * Code-behind for a message window. The four-argument constructor gives it a view model whose view
 * service wraps this window; the parameterless constructor leaves the data context unset.
 */
using System.Windows;
using MTControls;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Cloud
{
    public partial class CloudAccountMessageBox : IconlessWindow
    {
        public CloudAccountMessageBox(string title, string message, string url, string urlText)
        {
            InitializeComponent();

            DataContext = new CloudAccountMessageVM(new ViewService(this), title, message, url, urlText);
        }

        public CloudAccountMessageBox()
        {
            InitializeComponent();
        }
    }
}
