using System.Windows;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Security.Audit;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// The pages of a printed audit trail.
    /// </summary>
    public class AuditTrailPaginator : GridPaginator<AuditTrailEntry>
    {
        public AuditTrailPaginator(IGridPrintSource<AuditTrailEntry> source, Size pageSize)
            : base(null, pageSize, new Thickness(), source)
        {
        }
    }
}
