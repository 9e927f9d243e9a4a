/*
 * Loads the cloud login view and binds it to the shared MTCloudManagerUI instance. Login and
 * account views thus see the same object.
 */
using LORRIRIA.MTCloud;
using LORRIRIA.Properties;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// Interaction logic for MTCloudLoginDetails.xaml
    /// </summary>
    public partial class MTCloudLoginDetails : UserControl
    {
        public MTCloudLoginDetails()
        {
            InitializeComponent();

            this.DataContext = MTCloudManagerUI.Instance;
        }

    }
}
