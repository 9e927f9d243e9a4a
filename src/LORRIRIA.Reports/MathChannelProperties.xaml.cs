using System.Windows;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Interaction logic for MathChannelProperties.xaml
    /// </summary>
    public partial class MathChannelProperties : Window
    {
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
