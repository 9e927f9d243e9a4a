/*
 * InitializeComponent builds the panel's declared controls when the panel is constructed.
 */
namespace LORRIRIA.Reports.Statistics
{
    public partial class StatisticPropertyPanel
    {
        public StatisticPropertyPanel()
        {
            InitializeComponent();
        }
    }
}
