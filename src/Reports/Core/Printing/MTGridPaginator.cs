/*
 * Prints an MTGrid through the generic grid paginator, using a print source built from the grid
 * and a GridPrintInfo whose alarms-column flag also decides whether rows may be bold.
 */
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.PrintTemplates;
using System.Windows;

namespace LORRIRIA.Printing
{
    public class MTGridPaginator : GridPaginator<MTGridRow>
    {
        private readonly GridPrintInfo _dataContext;

        public MTGridPaginator(MTGrid grid, Size pageSize, Thickness padding)
            : base(grid, pageSize, padding, new GridPrintSource(grid))
        {
            _dataContext = new GridPrintInfo();
            // The flag is copied once, so later changes to the grid's column are not seen.
            _dataContext.IsAlarmsColumnVisible = grid.ColVisibleAlarms;
        }

        protected override object DataContext
        {
            get
            {
                return _dataContext;
            }
        }

        protected override bool CanBeBold
        {
            get
            {
                return _dataContext.IsAlarmsColumnVisible;
            }
        }
    }
}
