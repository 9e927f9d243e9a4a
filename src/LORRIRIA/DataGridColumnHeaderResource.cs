using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// The resource name of a data grid column's header, which names the column whatever the language.
    /// </summary>
    public static class DataGridColumnHeaderResource
    {
        public static readonly DependencyProperty HeaderResourceProperty =
            DependencyProperty.RegisterAttached("HeaderResource", typeof(string), typeof(DataGridColumnHeaderResource));

        /// <summary>
        /// The column's header resource name, or its header text when it has none.
        /// </summary>
        public static string GetHeaderResource(DataGridColumn column)
        {
            return (string)column.GetValue(HeaderResourceProperty) ?? column.Header?.ToString();
        }

        public static void SetHeaderResource(DataGridColumn column, string value)
        {
            column.SetValue(HeaderResourceProperty, value);
        }
    }
}
