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

        /// <summary>
        /// Leaves a row hidden with its channel or dataset out of a copy, as the printout leaves it out.
        /// </summary>
        private void HiddenRow_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            if ((e.Item as StatisticsGridRow)?.Visible == false || (e.Item as DatasetSummaryVM)?.Visibility == System.Windows.Visibility.Collapsed)
                e.ClipboardRowContent.Clear();
        }
    }
}
