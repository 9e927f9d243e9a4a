/*
 * Code-behind for a standard engineering-units properties control; the constructor only loads the
 * markup, and the class adds no behavior.
 */
using System.Windows.Controls;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Interaction logic for DevicePropertiesEngineeringUnitsStandard.xaml
    /// </summary>
    public partial class DevicePropertiesEngineeringUnitsStandard : UserControl
    {
        public DevicePropertiesEngineeringUnitsStandard()
        {
            InitializeComponent();
        }
    }
}
