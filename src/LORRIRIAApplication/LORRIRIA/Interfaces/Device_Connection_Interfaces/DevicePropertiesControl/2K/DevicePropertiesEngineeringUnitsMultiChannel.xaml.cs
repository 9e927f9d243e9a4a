/*
 * Code-behind for a multichannel engineering-units properties control; the constructor only loads
 * the markup, and the class adds no behavior.
 */
using System.Windows.Controls;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Interaction logic for DevicePropertiesEngineeringUnitsMultiChannel.xaml
    /// </summary>
    public partial class DevicePropertiesEngineeringUnitsMultiChannel : UserControl
    {
        public DevicePropertiesEngineeringUnitsMultiChannel()
        {
            InitializeComponent();
        }
    }
}
