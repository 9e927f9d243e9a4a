/*
 * Copies, when constructed, the audit entries that the grid's Items currently hold, which follow
 * the grid view's filtering and sorting. It describes how each entry is printed: the time in
 * ReoccurringProperties and the username and description in Properties. Each description reads its
 * value through a lambda that casts the row to an audit entry.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Security.Audit;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// The audit trail entries that a grid shows, as they are filtered there.
    /// </summary>
    public class AuditTrailPrintSource : IGridPrintSource<AuditTrailEntry>
    {
        private readonly IList<AuditTrailEntry> _dataObject;
        private readonly ReadOnlyCollection<PropertyDescription> _properties;
        private readonly ReadOnlyCollection<PropertyDescription> _reProperties;

        public AuditTrailPrintSource(DataGrid auditGrid)
        {
            // A snapshot: changes to the grid's filter after construction are not reflected.
            // OfType drops any item that is not an entry, such as a new-item placeholder.
            _dataObject = auditGrid.Items.OfType<AuditTrailEntry>().ToList();
            // The time is printed with the program's shared date-time format.
            _reProperties = new ReadOnlyCollection<PropertyDescription>(new List<PropertyDescription>
            {
                new PropertyDescription("Time", Resources.Time, a => (a as AuditTrailEntry).Time, Helpers.GetDateTimeFormat())
            });
            _properties = new ReadOnlyCollection<PropertyDescription>(new List<PropertyDescription>
            {
                new PropertyDescription("Username", SecurityRes.Username, a => (a as AuditTrailEntry).Username),
                new PropertyDescription("Description", Resources.Description, a => (a as AuditTrailEntry).Description)
            });
        }

        public ReadOnlyCollection<PropertyDescription> Properties
        {
            get { return _properties; }
        }

        public ReadOnlyCollection<PropertyDescription> ReoccurringProperties
        {
            get { return _reProperties; }
        }

        public IList<AuditTrailEntry> DataObject
        {
            get { return _dataObject; }
        }
    }
}
