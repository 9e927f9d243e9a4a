using System.Windows.Controls;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// One printed page of a statistics report; its data context is the page's <see cref="Printing.MTStatisticsPrintViewModel"/>.
    /// </summary>
    public partial class StatisticsPrintTemplate : UserControl
    {
        public StatisticsPrintTemplate()
        {
            InitializeComponent();
        }
    }
}
