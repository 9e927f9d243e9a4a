using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Security.Legacy
{
    /// <summary>
    /// Shows the audit trail table of its data context, read only.
    /// </summary>
    public class AuditTrailGrid : UserControl
    {
        public AuditTrailGrid()
        {
            var grid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding());
            Content = grid;
        }
    }
}
