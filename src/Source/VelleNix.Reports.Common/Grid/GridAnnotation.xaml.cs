/*
 * Code-behind for an annotation user control: it loads its XAML and, on a button click, shows a
 * yes/no delete confirmation with Yes as the default.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.Grid
{    
    /// <summary>
    /// Interaction logic for GridAnnotation.xaml
    /// </summary>
    public partial class GridAnnotation : UserControl
    {
        public GridAnnotation()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmDeleteAnnotation, LORRIRIA.Properties.Resources.DeleteAnnotation, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
        }

        private void ExpandedGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }
    }
}
