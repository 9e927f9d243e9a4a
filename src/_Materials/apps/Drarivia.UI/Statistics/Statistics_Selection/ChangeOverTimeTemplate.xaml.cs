namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ChangeOverTimeTemplate : UserControl
    {
    }
}
