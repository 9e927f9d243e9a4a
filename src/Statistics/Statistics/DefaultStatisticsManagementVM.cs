/*
 * Edits the list of default statistics through the ItemManagementVM base. The constructor
 * deep-copies Preferences.DefaultStatistics, wraps each copy in a StatisticVM, selects the first
 * one, and gathers a distinct list of units from the unit preferences. Adds and removes are passed
 * to the base first and then recorded in the audit trail under the statistic's name. Dialog and
 * header texts come from resource strings.
 */
#region Imports

using System.Linq;
using System.Collections.ObjectModel;

using MTCommon;
using MTCommon.Extensions;
using MTControls.ViewModels;
using LORRIRIA.Security;
using LORRIRIA.Reports.Statistics.StatTypes;

#endregion Imports

namespace LORRIRIA.Reports.Statistics
{
    public class DefaultStatisticsManagementVM : ItemManagementVM<Statistic>
    {
        #region Properties

        public override string DialogTitle { get { return Properties.OptionsRes.DefaultStatistics; } }
        public override string ItemListHeaderText { get { return Properties.StatisticsRes.CurrentStatistics; } }
        public override string PropertiesHeaderText { get { return Properties.Resources.Options; } }
        public override string SelectionDialogTitle { get { return Properties.Resources.AddStatistic; } }
        public override string NoneAddedText { get { return Properties.StatisticsRes.NoStatisticsAdded; } }
        public override string NoneSelectedText { get { return Properties.StatisticsRes.NoStatisticSelected; } }

        public ObservableCollection<VelleNix.Units.Unit> Units { get; private set; }

        #endregion Properties

        #region Constructors

        public DefaultStatisticsManagementVM()
            : base("Item.Name", true)
        {
            var items = Preferences.DefaultStatistics.DeepCopy();
            // Flattens the Subitems of each unit group and keeps only Unit instances; Distinct
            // drops units that appear in more than one group.
            Units = new ObservableCollection<VelleNix.Units.Unit>(Preferences.Units.SelectMany(a => a.Subitems.OfType<VelleNix.Units.Unit>()).Distinct());

            foreach (var item in items)
                Items.Add(GetItemVM(item));

            // SelectedItem is null when there are no default statistics.
            SelectedItem = Items.FirstOrDefault();
        }

        #endregion Constructors

        #region Methods

        protected override Statistic CreateNewItem(Statistic selectedItem)
        {
            // A new item is a clone of the selected one; the result is null if Clone returns
            // something that is not a Statistic.
            return selectedItem.Clone() as Statistic;
        }

        protected override ViewModelBase<Statistic> GetItemVM(Statistic item)
        {
            return new StatisticVM(item);
        }

        protected override void ProcessAddItem(Statistic item)
        {
            base.ProcessAddItem(item);
            // The audit entry is written only after the base has processed the add.
            Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.DefaultStatisticAddedFormat, item.Name));
        }

        protected override void ProcessRemoveItem(Statistic item)
        {
            base.ProcessRemoveItem(item);
            Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.DefaultStatisticRemovedFormat, item.Name));
        }

        #endregion Methods
    }
}
