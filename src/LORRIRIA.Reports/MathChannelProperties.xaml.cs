/*
 * Opens a dialog bound to a MathChannelPropertiesVM for the given report, owned by the
 * application's main window so it stays in front of it; the button closes it.
 */
using System.Windows;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Interaction logic for MathChannelProperties.xaml
    /// </summary>
    public partial class MathChannelProperties : Window
    {
        public MathChannelProperties(MTReport report)
        {
            InitializeComponent();
            DataContext = new MathChannelPropertiesVM(report);
            Owner = Application.Current.MainWindow;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
