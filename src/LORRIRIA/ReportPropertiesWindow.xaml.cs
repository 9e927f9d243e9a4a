using MTControls;

namespace LORRIRIA
{
    /// <summary>
    /// Shows and edits the title and comment of the report it is given as data context.
    /// </summary>
    public partial class ReportPropertiesWindow : IconlessWindow
    {
        public ReportPropertiesWindow()
        {
            InitializeComponent();
        }
    }
}
