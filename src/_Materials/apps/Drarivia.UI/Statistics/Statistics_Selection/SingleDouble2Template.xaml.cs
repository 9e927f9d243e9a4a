namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SingleDouble2Template.xaml
    /// </summary>
    public partial class SingleDouble2Template : UserControl
    {
    }
}
