using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.PreferenceUI.UI
{
    /// <summary>
    /// Interaction logic for MiWIManagerUC.xaml
    /// </summary>
    public partial class MiWIManagerUC : UserControl
    {
        public MiWIManagerUC()
        {
            // Only loads the XAML. No data context is set here, so it is inherited from the
            // parent.
            InitializeComponent();
        }
    }
}
