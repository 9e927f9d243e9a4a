/*
 * Makes a data grid row generate MTDataGridCell containers for its cells instead of default cells.
 */
using LORRIRIA.Reports.Grid;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Drarivia
{
    internal sealed class MTDataGridCellsPresenter : DataGridCellsPresenter
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return (DependencyObject)new MTDataGridCell();
        }
    }
}
