using System.Windows.Controls;

namespace LORRIRIA.Reports.Statistics
{
    /// <summary>
    /// The content of a statistics report: the dataset summaries and one row of statistics per channel.
    /// </summary>
    public partial class StatisticsWindow : UserControl
    {
        public StatisticsWindow()
        {
            InitializeComponent();
        }
    }
}
