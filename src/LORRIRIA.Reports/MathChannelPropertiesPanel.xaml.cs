/*
 * The filter handler passes only SelectedEnableItemVM items whose unit type is Temperature; null
 * items or items of any other type are rejected.
 */
using VelleNix.Units;
using System.Windows.Controls;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Interaction logic for MathChannelPropertiesPanel.xaml
    /// </summary>
    public partial class MathChannelPropertiesPanel : UserControl
    {
        public MathChannelPropertiesPanel()
        {
            InitializeComponent();
        }

        private void TemperatureChannels_Filter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            var item = e.Item as SelectedEnableItemVM;
            e.Accepted = item != null && item.Item.Unit.Type == UnitType.Temperature;
        }
    }
}
