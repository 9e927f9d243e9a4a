/*
 * Code-behind for a display properties control; the constructor only loads the markup, and the
 * class adds no members or behavior beyond that.
 */
using System.Windows;
using System.Windows.Controls;
using VelleNix.Configuration;
using VelleNix;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Interaction logic for DevicePropertiesDisplayBoardW.xaml
    /// </summary>
    public partial class DevicePropertiesDisplayBoardW : UserControl
    {
        public DevicePropertiesDisplayBoardW()
        {
            InitializeComponent();
        }
    }
}
