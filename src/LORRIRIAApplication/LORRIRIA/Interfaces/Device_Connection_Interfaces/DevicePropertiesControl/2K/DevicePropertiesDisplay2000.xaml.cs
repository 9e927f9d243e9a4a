/*
 * Code-behind for a display properties control; the constructor only loads the markup, and the
 * class adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Interaction logic for DevicePropertiesDisplay2000.xaml
    /// </summary>
    public partial class DevicePropertiesDisplay2000 : UserControl
    {
        public DevicePropertiesDisplay2000()
        {
            InitializeComponent();
        }
    }
}
