namespace LORRIRIA.Reports.Statistics
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for StatisticPropertyPanel.xaml
    /// </summary>
    public partial class StatisticPropertyPanel : UserControl
    {
    }
}
