using System.Windows.Controls;
using VelleNix.Units;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for CoolingFlagGrid.xaml
    /// </summary>
    public partial class CoolingFlagGrid : UserControl
    {
        /// <summary>
        /// Code-behind only builds the grid; the layout comes from the XAML.
        /// </summary>
        public CoolingFlagGrid()
        {
            InitializeComponent();
        }
    }
}
