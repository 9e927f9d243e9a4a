/*
 * Code-behind for a grid layout control that only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for GridLayoutTemplate.xaml
    /// </summary>
    public partial class GridLayoutTemplate : UserControl
    {
        public GridLayoutTemplate()
        {
            InitializeComponent();
        }
    }
}
