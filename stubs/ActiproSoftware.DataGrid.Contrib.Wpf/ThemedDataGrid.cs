// Stand-in for ActiproSoftware's WPF data grid contributions: the themed data grid, a WPF data grid.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/datagrid", "ActiproSoftware.Windows.Controls.DataGrid")]

namespace ActiproSoftware.Windows.Controls.DataGrid
{
    /// <summary>
    /// The themed data grid: here the WPF data grid as it is.
    /// </summary>
    public class ThemedDataGrid : System.Windows.Controls.DataGrid
    {
    }
}
