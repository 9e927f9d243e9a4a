/*
 * Code-behind for the value line property panel. The constructor only loads the markup, and the
 * class adds no logic of its own.
 */
using System.Windows.Controls;
using LORRIRIA.Reports.Graph;
using VelleNix;
using LORRIRIA.Reports.DSViewStates;
using System.Windows;
using LORRIRIA.Properties;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Interaction logic for ValueLinePropertyPanel.xaml
    /// </summary>
    public partial class ValueLinePropertyPanel : UserControl
    {
        public ValueLinePropertyPanel()
        {
            InitializeComponent();
        }

    }
}
