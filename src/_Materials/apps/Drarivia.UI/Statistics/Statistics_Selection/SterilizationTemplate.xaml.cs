namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SterilizationTemplate.xaml
    /// </summary>
    public partial class SterilizationTemplate : UserControl
    {
    }
}
