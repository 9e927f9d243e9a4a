/*
 * Drives the dialog for adding, removing and reordering a report's statistics, and keeps the
 * dialog's item order matched to the column order in the statistics grid. PopulateItemsOverride
 * reads each statistic column's display position, sorts Items to match, and then gathers the units
 * of visible datasets. Adding or removing an item updates Report.Statistics and writes an
 * audit-trail entry. Each new item is a clone of the chosen template and receives a default unit
 * when it implements ISetUnitDefault.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using VelleNix.Units;
using MTControls.ViewModels;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.Statistics
{
    public class StatisticsManagementVM : ReportItemManagementVM<Statistic, MTStatisticsView>
    {
        #region Fields
        private ObservableCollection<Unit> _units;
        #endregion

        public StatisticsManagementVM(MTStatisticsView report)
            : base(report, true)
        {
        }

        #region Properties
        public override string DialogTitle
        {
            get
            {
                return string.Format(LORRIRIA.Properties.StatisticsRes.StatsWindowTitleFormat, Report.Title);
            }
        }

        public override string ItemListHeaderText
        {
            get
            {
                return LORRIRIA.Properties.StatisticsRes.CurrentStatistics;
            }
        }

        public override string PropertiesHeaderText
        {
            get
            {
                return LORRIRIA.Properties.Resources.Options;
            }
        }

        public override string SelectionDialogTitle
        {
            get
            {
                return LORRIRIA.Properties.Resources.AddStatistic;
            }
        }

        public override string NoneAddedText
        {
            get
            {
                return LORRIRIA.Properties.StatisticsRes.NoStatisticsAdded;
            }
        }

        public override string NoneSelectedText
        {
            get
            {
                return LORRIRIA.Properties.StatisticsRes.NoStatisticSelected;
            }
        }

        public ObservableCollection<Unit> Units
        {
            get
            {
                return _units;
            }
            private set
            {
                _units = value;
            }
        }
        #endregion

        #region Methods
        protected override void PopulateItemsOverride()
        {
            // The code treats the columns as ordered: two leading fixed columns, one column per
            // statistic in Report.Statistics order, and a trailing filler. Under that order,
            // columns[i + 2] belongs to statistic i.
            List<DataGridColumn> columns = ((DataGrid)(Report.Content as StatisticsWindow).StatGrid).Columns.ToList();
            List<Tuple<int, int>> positions = new List<Tuple<int, int>>();
            // The display slots of the fixed and filler columns are recorded so they can be
            // discounted from statistic positions.
            int[] fixedDisplayIndices = new int[] { columns[0].DisplayIndex, columns[1].DisplayIndex, columns[columns.Count - 1].DisplayIndex }; // the last is the blank filler, wherever it was dragged
            columns = columns.Skip(2).ToList();

            for (int i = 0; i < Report.Statistics.Count; i++)
            {
                int displayIndex = columns[i].DisplayIndex;
                // The target item slot is the display index minus the number of fixed columns
                // shown before it. For example, with fixed columns at 0, 1 and 5, a statistic
                // shown at 3 lands at 3 − 2 = 1.
                positions.Add(new Tuple<int, int>(i, displayIndex - fixedDisplayIndices.Count(a => a < displayIndex)));
            }

            bool sorted;
            // A move can displace items that were already placed, so the pass repeats until one
            // full pass makes no move.
            do
            {
                sorted = true;
                for (int k = 0; k < Items.Count; k++)
                {
                    int index = Report.Statistics.IndexOf(Items[k].Item);
                    // Single throws if the item's statistic is not in Report.Statistics, because
                    // IndexOf then returns −1 and no position matches.
                    Tuple<int, int> position = positions.Single(a => a.Item1 == index);
                    if (k != position.Item2)
                    {
                        Items.Move(k, position.Item2);
                        sorted = false;
                    }
                }
            } while (!sorted);

            PopulatePotentialUnits();
        }

        protected virtual void PopulatePotentialUnits()
        {
            // Collects the distinct units of visible datasets only, in child order. CreateNewItem
            // takes its default unit from this list.
            List<Unit> units = new List<Unit>(Report.Children.OfType<DatasetViewState>().Where(a => a.Visible).Select(a => a.Unit).Distinct());
            Units = new ObservableCollection<Unit>(units);
        }

        protected override IEnumerable<Statistic> GetCurrentReportItems()
        {
            return Report.Statistics;
        }

        protected override void ProcessAddItem(Statistic item)
        {
            Report.Statistics.Add(item);
            // The audit entry names both the statistic and the report title.
            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AddedStatisticToReportFormat, item.Name, Report.Title));
        }

        protected override void ProcessRemoveItem(Statistic item)
        {
            Report.Statistics.Remove(item);
            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.RemovedStatisticFromReportFormat, item.Name, Report.Title));
        }

        protected override void ProcessMove(int oldIndex, int newIndex)
        {
            List<DataGridColumn> columns = ((DataGrid)(Report.Content as StatisticsWindow).StatGrid).Columns.ToList();
            columns = columns.Skip(2).ToList();

            // Item positions are converted to statistic indices first, because column order
            // follows Report.Statistics and not the dialog order.
            int oldStatisticIndex = Report.Statistics.IndexOf(Items[oldIndex].Item);
            int newStatisticIndex = Report.Statistics.IndexOf(Items[newIndex].Item);
            int oldDisplayIndex = columns[oldStatisticIndex].DisplayIndex;
            int newDisplayIndex = columns[newStatisticIndex].DisplayIndex;

            // The moved statistic's column takes the display index of the column it replaces.
            DataGridColumn column = columns.FirstOrDefault(a => a.DisplayIndex == oldDisplayIndex);
            if (column != null)
                column.DisplayIndex = newDisplayIndex;
        }

        protected override Statistic CreateNewItem(Statistic selectedItem)
        {
            // The selected entry acts as a template, so a clone is added and the template itself
            // is not.
            Statistic newItem = selectedItem.Clone() as Statistic;
            ISetUnitDefault unitDefault = newItem as ISetUnitDefault;

            if (unitDefault != null)
            {
                // Prefers the first visible dataset unit and falls back to the first child's unit.
                // It stays null when the report has no children.
                Unit unit = Units.FirstOrDefault();
                if (unit == null && Report.Children.Any())
                    unit = Report.Children.First().Unit;

                unitDefault.SetUnitDefault(unit);
            }

            return newItem;
        }

        protected override ViewModelBase<Statistic> GetItemVM(Statistic item)
        {
            return new StatisticVM(item);
        }
        #endregion
    }
}
