using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// The resource name of a data grid column's header, which names the column whatever the language.
    /// </summary>
    public static class DataGridColumnHeaderResource
    {
        /// <summary>
        /// The column's header resource name: its header text.
        /// </summary>
        public static string GetHeaderResource(DataGridColumn column)
        {
            return column.Header?.ToString();
        }
    }
}
