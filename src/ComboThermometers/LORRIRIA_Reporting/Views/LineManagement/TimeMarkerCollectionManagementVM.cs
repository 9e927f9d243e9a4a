/*
 * Supplies the time-marker-collection specifics for the generic report item management dialog: its
 * texts, the report's list of collections, a view model per collection, and the add and remove
 * steps, each of which writes an audit trail entry.
 */
namespace LORRIRIA.Reports
{
    using System.Collections.Generic;
    using LORRIRIA.Security;

    public sealed class TimeMarkerCollectionManagementVM : ReportItemManagementVM<TimeMarkerCollection, MTReport>
    {
        public TimeMarkerCollectionManagementVM(MTReport report)
            : base(report)
        {
        }

        #region Text

        /// <summary>
        /// Formats the report title into the dialog title, using an empty string when there is no
        /// report.
        /// </summary>
        public override string DialogTitle
        {
            get
            {
                return string.Format(LORRIRIA.Properties.LineManagementRes.ManageTimeMarkersTitleFormat,
                (Report != null ? Report.Title : string.Empty));
            }
        }

        public override string ItemListHeaderText
        {
            get { return LORRIRIA.Properties.LineManagementRes.TimeMarkers; }
        }

        public override string PropertiesHeaderText
        {
            get { return LORRIRIA.Properties.Resources.ViewProperties; }
        }

        public override string SelectionDialogTitle
        {
            get { return LORRIRIA.Properties.LineManagementRes.AddTimeMarker; }
        }

        public override string NoneAddedText
        {
            get { return LORRIRIA.Properties.LineManagementRes.NoTimeMarkersAdded; }
        }

        public override string NoneSelectedText
        {
            get { return LORRIRIA.Properties.LineManagementRes.NoMarkerSelected; }
        }

        #endregion

        protected override IEnumerable<TimeMarkerCollection> GetCurrentReportItems()
        {
            // Returns null rather than an empty list when no report is set.
            if (Report != null)
                return Report.TimeMarkerCollections;
            else
                return null;
        }

        protected override MTControls.ViewModels.ViewModelBase<TimeMarkerCollection> GetItemVM(TimeMarkerCollection item)
        {
            return new TimeMarkerCollectionVM(item, Report);
        }

        protected override void ProcessAddItem(TimeMarkerCollection item)
        {
            // The audit entry is written after the collection is added and names only the report
            // title.
            Report.TimeMarkerCollections.Add(item);
            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AddedTimeMarkerCollectionToReportFormat, Report.Title));
        }

        protected override void ProcessRemoveItem(TimeMarkerCollection item)
        {
            Report.TimeMarkerCollections.Remove(item);
            // The removal entry names both the collection and the report; item.Name is read from
            // the item itself after its removal.
            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.RemovedTimeMarkerCollectionFromReportFormat, item.Name, Report.Title));
        }
    }
}
