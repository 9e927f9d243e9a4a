/*
 * Code-behind for a grid of value lines. Its collection view filter keeps only items that are
 * ValueLine instances with IsVisible true.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using LORRIRIA.Reports;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Interaction logic for ValueLineGrid.xaml
    /// </summary>
    public partial class ValueLineGrid : UserControl
    {
        public ValueLineGrid()
        {
            InitializeComponent();
        }

        private void ValueLinesSource_Filter(object sender, FilterEventArgs e)
        {
            var line = e.Item as ValueLine;
            e.Accepted = (line != null) ? line.IsVisible : false;
        }
    }
}
