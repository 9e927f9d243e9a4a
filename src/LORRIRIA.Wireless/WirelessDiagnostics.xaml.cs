using System.Windows.Controls;

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// Shows a wireless coordinator's diagnostics.
    /// </summary>
    public partial class WirelessDiagnostics : UserControl
    {
        public WirelessDiagnostics()
        {
            InitializeComponent();
        }
    }
}
