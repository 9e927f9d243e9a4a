/*
 * Loads the cloud account details view and binds it to the shared MTCloudManagerUI instance, so
 * its bindings read that single object.
 */
using LORRIRIA.MTCloud;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// Interaction logic for MTCloudAccountDetails.xaml
    /// </summary>
    public partial class MTCloudAccountDetails : UserControl
    {
        public MTCloudAccountDetails()
        {
            InitializeComponent();
            this.DataContext = MTCloudManagerUI.Instance;
        }
    }
}
