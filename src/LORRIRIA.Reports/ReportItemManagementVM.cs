using System;
using System.Linq;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Manages items that belong to a report (its value lines, time markers, statistics): lists them,
    /// adds and removes them.
    /// </summary>
    public abstract class ReportItemManagementVM<TItem, TReport> : ItemManagementVM<TItem>
        where TItem : class, IComparable
        where TReport : MTReport
    {
        protected ReportItemManagementVM(TReport report, bool canRearrange = false, string displayMemberPath = "Item.Name")
            : base(displayMemberPath, canRearrange)
        {
            Report = report;
            foreach (var item in GetCurrentReportItems() ?? Enumerable.Empty<TItem>())
                Items.Add(GetItemVM(item));
            PopulateItemsOverride();
            SelectedItem = Items.FirstOrDefault();
        }

        public TReport Report { get; private set; }

        protected abstract System.Collections.Generic.IEnumerable<TItem> GetCurrentReportItems();

        /// <summary>
        /// Runs after the report's items have been listed.
        /// </summary>
        protected virtual void PopulateItemsOverride()
        {
        }
    }
}
