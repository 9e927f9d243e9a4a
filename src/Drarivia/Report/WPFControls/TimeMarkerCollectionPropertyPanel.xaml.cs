/*
 * Code-behind that only loads the control's XAML layout and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for TimeMarkerCollectionPropertyPanel.xaml
    /// </summary>
    public partial class TimeMarkerCollectionPropertyPanel : UserControl
    {
        public TimeMarkerCollectionPropertyPanel()
        {
            InitializeComponent();
        }
    }
}
