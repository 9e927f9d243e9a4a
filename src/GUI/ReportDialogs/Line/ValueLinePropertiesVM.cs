/*
 * Drives the dialog that lists, adds and removes the value lines of one graph report. The base
 * manager uses these overrides: GetCurrentReportItems supplies the list, and GetItemVM picks an
 * editor view model for each line subtype. ProcessAddItem and ProcessRemoveItem change the
 * report's ValueLines collection and write an audit trail entry for each change. The text
 * properties supply the dialog's headers, titles and empty-list messages.
 */
using System.Collections.Generic;
using LORRIRIA.Reports.Graph;
using VelleNix;
using MTCommon;
using LORRIRIA.Reports.DSViewStates;
using MTControls.ViewModels;
using LORRIRIA.Properties;
using LORRIRIA.Reports;

namespace LORRIRIA.Reports.Graph
{
    public sealed class ValueLinePropertiesVM : ReportItemManagementVM<ValueLine, MTGraph>
    {
        public ValueLinePropertiesVM(MTGraph report)
            : base(report, false, "Item.DisplayLabel") // lines of one kind share a name; each is listed by its label
        {
        }

        #region Overrides
        public override string DialogTitle
        {
            get
            {
                // With no report attached the title still formats, with an empty name where the
                // report title would go.
                string name = (Report != null) ? Report.Title : string.Empty;
                return string.Format(LORRIRIA.Properties.LineManagementRes.ManageLinesTitleFormat, name);
            }
        }

        public override string ItemListHeaderText { get { return Resources.ValueLines; } }

        public override string PropertiesHeaderText { get { return LORRIRIA.Properties.LineManagementRes.LineProperties; } }

        public override string SelectionDialogTitle { get { return Resources.AddValueLine; } }

        public override string NoneAddedText { get { return LORRIRIA.Properties.LineManagementRes.NoLinesAdded; } }

        public override string NoneSelectedText { get { return LORRIRIA.Properties.LineManagementRes.NoLineSelected; } }

        protected override IEnumerable<ValueLine> GetCurrentReportItems()
        {
            // Returns null rather than an empty sequence when no report is attached.
            return (Report != null) ? Report.ValueLines : null;
        }

        protected override ViewModelBase<ValueLine> GetItemVM(ValueLine item)
        {
            // The type tests run in this order. The final branch casts with as, so any subtype
            // other than the four named here reaches the single-channel view model as null. Every
            // branch except the fixed one reads Report.Providers, so a report must be attached.
            if (item is FixedValueLine)
            {
                return new FixedValueLineVM(item as FixedValueLine);
            }
            else if (item is MeanKineticTemperatureValueLine)
            {
                return new MKTChannelSelectValueLineVM(item as MeanKineticTemperatureValueLine, Report.Providers);
            }
            else if (item is MultiChannelCalculatedValueLine)
            {
                return new MultiChannelSelectValueLineVM(item as MultiChannelCalculatedValueLine, Report.Providers);
            }
            else
            {
                return new SingleChannelSelectValueLineVM(item as SingleChannelCalculatedValueLine, Report.Providers);
            }
        }

        protected override void ProcessAddItem(ValueLine item)
        {
            // Null items are ignored. Otherwise the line joins the report, and the audit entry
            // records its name with the report title.
            if (item != null)
            {
                this.Report.ValueLines.Add(item);
                Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AddedValueLineToReportFormat + "", item.Name, Report.Title));
            }
        }

        protected override void ProcessRemoveItem(ValueLine item)
        {
            if (item != null)
            {
                this.Report.ValueLines.Remove(item);
                Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedValueLineFromReportFormat, item.Name, Report.Title));
            }
        }
        #endregion
    }
}
