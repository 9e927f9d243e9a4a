/*
 * A user control whose constructor only loads its XAML content; it sets no data context of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LORRIRIA.PreferenceUI.UI
{
    /// <summary>
    /// Interaction logic for SingleDeviceUC.xaml
    /// </summary>
    public partial class SingleDeviceUC : UserControl
    {
        public SingleDeviceUC()
        {
            InitializeComponent();
        }
    }
}
