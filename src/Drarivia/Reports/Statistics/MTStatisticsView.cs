/*
 * Statistics report shown as a WPF window of two grids: one column per Statistic and one row per
 * dataset view, plus dataset summaries and sterilization entries. Changes to the Statistics
 * collection add or remove columns through its CollectionChanged handler, while ViewStateAdded and
 * ViewStateRemoved add or remove rows and summaries. Every constructor path runs SetDefaults to
 * create the window and columns, then FinalizeInit (directly, or via OnDeserialized) hooks the
 * dataset grid columns and ends initialization. Serialization saves the statistics and each grid's
 * column widths and display indices. Once a grid is loaded, resizing or reordering its columns
 * calls UpdateLastUser.
 */
using VelleNix;
using MTCommon.Extensions;
using MTControls;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.UsageStatistics;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Reports.Statistics 
{
    [Serializable]
    public partial class MTStatisticsView : MTReport
    {
        /// <summary>
        /// When useDefaultStats is false this constructor creates no window, so the caller must
        /// call SetDefaults itself before using _window.
        /// </summary>
        private MTStatisticsView(bool useDefaultStats)
        {
            // When UserDefaultTitle is set, the title becomes the localized untitled text.
            if (UserDefaultTitle)
            {
                _title = Properties.Resources.UntitledStatistics;
            }
            if (useDefaultStats)
            {
                // The preference defaults pass through DeepCopy before SetDefaults wraps them.
                var newstats = Preferences.DefaultStatistics.DeepCopy();
                SetDefaults(newstats);
                // Usage is recorded here because SetDefaults attaches the CollectionChanged
                // handler only after filling the collection, so these first items never reach
                // Statistics_CollectionChanged.
                foreach (var s in newstats)
                    StatisticsManager.UsageStats.AppendStatisticUse(s);
            }
        }

        /// <summary>Create a statistics grid report</summary>
        public MTStatisticsView(MTReport report) : this(report == null || report.Type != ReportType.Statistics)
        {
            // Each path ends with _window set. A null report or a non-statistics report gets the
            // default statistics from the private constructor, and a statistics report gets its
            // own statistics at the SetDefaults call below. With no source report, a row and a
            // dataset summary are built for each view already in Children.
            if (report == null)
            {
                foreach (var view in Children)
                {
                    AddRow(view);
                    AddDatasetSummary(view);
                }
            }
            else
            {
                // The new collection holds the same Statistic instances as the source report's
                // collection, not new ones.
                if (report.Type == Reports.ReportType.Statistics) SetDefaults((report as MTStatisticsView).Statistics);
                Children = report.Children;
                foreach (var statistic in Statistics.OfType<ISetUnitDefault>()) // all its channels hidden: the first one's unit, as Manage Statistics gives
                    statistic.SetUnitDefault(Children.FirstOrDefault()?.Unit);
                CoolingFlags = report.CoolingFlags;
                IsReadOnly = report.IsReadOnly;
            }
            // This must follow SetDefaults because it reads _window.DatasetGrid.
            FinalizeInit();

            // A read-only report is left unmodified, so building it from another report does not
            // mark it as changed.
            if (IsReadOnly) Modified = false;
        }

        //Serialization Constants
        private const string STATISTICS = "Statistics";
        /// <summary>
        /// These keys must match between GetObjectData and the deserialization constructor, or
        /// saved reports lose their layout.
        /// </summary>
        private const string COL_WIDTHS = "ColWidths";
        private const string COL_LOCATIONS = "ColLocations";
        private const string DS_COL_WIDTHS = "DatasetColWidths";
        private const string DS_COL_LOCATIONS = "DatasetColLocations";

        /// <summary>
        /// FinalizeInit is not called here; the OnDeserialized callback runs it once
        /// deserialization completes.
        /// </summary>
        protected MTStatisticsView(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
            var defaultStats = (Statistic[])info.GetValue(STATISTICS, typeof(Statistic[]));
            // The columns must exist before the saved widths and display indices below are applied
            // by index.
            SetDefaults(defaultStats);
            // Only data written when DeserializationVersion is above 4 has statistic column
            // layout, and only data above 6 has dataset column layout, so older data keeps the
            // default layout.
            if (DeserializationVersion > 4)
            {
                int[] widths = (int[])info.GetValue(COL_WIDTHS, typeof(int[]));
                int[] locations = (int[])info.GetValue(COL_LOCATIONS, typeof(int[]));
                if (widths != null && locations != null)
                {
                    // The loop stops at the shorter array. With three widths and two locations,
                    // only columns 0 and 1 are restored.
                    for (int i = 0; i < Math.Min(widths.Length, locations.Length); i++)
                    {
                        _window.StatGrid.Columns[i].Width = new DataGridLength(widths[i]);
                        _window.StatGrid.Columns[i].DisplayIndex = locations[i];
                    }
                }
            }
            if (DeserializationVersion > 6)
            {
                int[] dsWidths = (int[])info.GetValue(DS_COL_WIDTHS, typeof(int[]));
                int[] dsLocations = (int[])info.GetValue(DS_COL_LOCATIONS, typeof(int[]));
                if (dsWidths != null && dsLocations != null)
                {
                    for (int i = 0; i < Math.Min(dsWidths.Length, dsLocations.Length); i++)
                    {
                        _window.DatasetGrid.Columns[i].Width = new DataGridLength(dsWidths[i]);
                        _window.DatasetGrid.Columns[i].DisplayIndex = dsLocations[i];
                    }
                }
            }

            // Restoring a saved report leaves it marked unmodified.
            Modified = false;
        }

        private ObservableCollection<Statistic> _statistics;
        public ObservableCollection<Statistic> Statistics { get { return _statistics; } private set { _statistics = value; } }
        private readonly ObservableCollection<SterilizationData> _sterilizationInfo = new ObservableCollection<SterilizationData>();
        public ObservableCollection<SterilizationData> SterilizationInfo { get { return _sterilizationInfo; } }
        /// <summary>
        /// True as soon as at least one sterilization entry exists.
        /// </summary>
        public bool DisplaySterilizationInfo { get { return SterilizationInfo.Count > 0; } }

        public override Reports.ReportType Type
        {
            get { return Reports.ReportType.Statistics; }
        }

        /// <summary>
        /// Statistic columns in the order they were added, each tagged with its Statistic, so
        /// RemoveColumn can find a column by its statistic.
        /// </summary>
        private System.Collections.Generic.List<TaggableDataGridTextColumn> DisplayIndices = new System.Collections.Generic.List<TaggableDataGridTextColumn>();

        /// <summary>
        /// One row per view added through AddRow.
        /// </summary>
        private ObservableCollection<StatisticsGridRow> _statlist = new ObservableCollection<StatisticsGridRow>();

        public ObservableCollection<StatisticsGridRow> StatList
        {
            get { return _statlist; }
            set
            {
                // Assigning the same collection raises no PropertyChanged.
                if (value == _statlist) return;
                _statlist = value;
                OnPropertyChanged("StatList");
            }
        }

        /// <summary>
        /// Holds at most one summary per Dataset, because AddDatasetSummary checks for an existing
        /// one.
        /// </summary>
        private readonly DatasetSummaryCollection _datasetSummaries = new DatasetSummaryCollection();

        public DatasetSummaryCollection DatasetSummaries
        {
            get { return _datasetSummaries; }
        }

        private StatisticsWindow _window;
        /// <summary>
        /// Stays true until FinalizeInit. Meanwhile AddColumn skips adding sterilization entries,
        /// because FinalizeInit adds all displayed ones at once; skipping avoids duplicates.
        /// </summary>
        private bool _isInitializing = true;
        protected override bool IsInitializing
        {
            get { return _isInitializing; }
        }

        public override void RefreshLocalization()
        {
            // Passes the culture refresh on to each statistic and to the dataset summaries.
            base.RefreshLocalization();
            foreach (var stat in Statistics)
                stat.RefreshLocalization();
            DatasetSummaries.RefreshLocalization();
        }

        #region Helpers

        private void FinalizeInit()
        {
            // Each SterilizationStatistic whose DisplayData is set gets one entry. Later additions
            // go through AddColumn or stat_PropertyChanged.
            foreach (var stat in Statistics.OfType<SterilizationStatistic>().Where(a => a.DisplayData))
                SterilizationInfo.Add(new SterilizationData(Children, stat));
            foreach (var col in _window.DatasetGrid.Columns)
            {
                // The dataset grid's columns come from the window, not from AddColumn, so they are
                // hooked here once and unhooked in Dispose.
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn)).AddValueChanged(col, DatasetGridColumnPropertyChanged);
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty, typeof(DataGridColumn)).AddValueChanged(col, DatasetGridColumnPropertyChanged);
            }

            this._isInitializing = false;
        }

        private void SetDefaults(System.Collections.Generic.IEnumerable<Statistic> newItems)
        {
            // Each call creates a new window bound to this report, so any earlier window and its
            // columns are not reused.
            _window = new StatisticsWindow
            {
                DataContext = this
            };

            Statistics = new ObservableCollection<Statistic>(newItems);
            // The handler is attached after the collection is built, so the initial items do not
            // raise Add events; the loop below creates their columns directly.
            Statistics.CollectionChanged += Statistics_CollectionChanged;
            foreach (var s in Statistics)
                this.AddColumn(s);
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // Completes initialization for reports built by the deserialization constructor.
            FinalizeInit();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            var settings = this.Statistics.ToArray();
            // The last StatGrid column is excluded, because AddColumn inserts statistic columns
            // before it. With three statistics the grid has four columns and three are saved.
            int columnCount = _window.StatGrid.Columns.Count - 1;
            int datasetColumnCount = _window.DatasetGrid.Columns.Count;
            int[] colWidths = new int[columnCount];
            int[] colLocations = new int[columnCount];
            int[] datasetColWidths = new int[datasetColumnCount];
            int[] datasetColLocations = new int[datasetColumnCount];
            // An unshown window has no computed widths. The window is measured, and each column's
            // width is set to zero and back to one star with a layout pass in between, so that
            // ActualWidth gets a value before it is read.
            if (!_window.IsLoaded)
            {
                _window.Measure(new Size(double.PositiveInfinity, 1500));
                for (int i = 0; i < columnCount; i++)
                {
                    _window.StatGrid.Columns[i].Width = 0;
                    _window.StatGrid.UpdateLayout();
                    _window.StatGrid.Columns[i].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }
                for (int i = 0; i < datasetColumnCount; i++)
                {
                    _window.DatasetGrid.Columns[i].Width = 0;
                    _window.DatasetGrid.UpdateLayout();
                    _window.DatasetGrid.Columns[i].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }

            }
            for (int i = 0; i < columnCount; i++)
            {
                // ActualWidth is truncated, so 87.6 is saved as 87.
                colWidths[i] = (int)_window.StatGrid.Columns[i].ActualWidth;
                colLocations[i] = _window.StatGrid.Columns[i].DisplayIndex;
            }
            for (int i = 0; i < datasetColumnCount; i++)
            {
                datasetColWidths[i] = (int)_window.DatasetGrid.Columns[i].ActualWidth;
                datasetColLocations[i] = _window.DatasetGrid.Columns[i].DisplayIndex;
            }
            // Written under the same keys the deserialization constructor reads. The dataset
            // arrays are written whatever the version.
            info.AddValue(STATISTICS, settings);
            info.AddValue(COL_WIDTHS, colWidths);
            info.AddValue(COL_LOCATIONS, colLocations);
            info.AddValue(DS_COL_WIDTHS, datasetColWidths);
            info.AddValue(DS_COL_LOCATIONS, datasetColLocations);
        }

        #region Statistics Management

        void Statistics_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Replace action supplies both NewItems and OldItems, so the new column is added
            // before the old one is removed.
            if (e.NewItems != null)
                foreach (Statistic item in e.NewItems)
                {
                    AddColumn(item);
                    StatisticsManager.UsageStats.AppendStatisticUse(item);
                }
            if (e.OldItems != null)
                foreach (Statistic item in e.OldItems)
                    RemoveColumn(item);

            UpdateLastUser();
        }

        #endregion


        private void AddRow(Reports.DSViewStates.ViewStateBase view)
        {
            // The row's view model clips the view to the shared date range from Children.
            ClippedDatasetVM vm = new ClippedDatasetVM(view, Children.DateRangeVM);
            // The row receives the current statistics collection, so it starts with every existing
            // statistic.
            _statlist.Add(new StatisticsGridRow(this.Statistics, vm));
		
        }
		
        private void AddDatasetSummary(Reports.DSViewStates.ViewStateBase view)
        {
            var datasetViewState = view as DatasetViewState;
            // Only DatasetViewState views get summaries. Two views of the same dataset share one
            // summary.
            if (datasetViewState != null && !DatasetSummaries.Any(a => a.Dataset == datasetViewState.Dataset))
            {
                var ds = new DatasetSummaryVM(this.Children, datasetViewState, Children.DateRangeVM);
                _datasetSummaries.Add(ds);
            }
        }

        #region Popup Management

        private void AddColumn(Statistic s)
        {
            // During initialization FinalizeInit adds sterilization entries instead.
            if (!IsInitializing)
            {
                var ss = s as SterilizationStatistic;
                if (ss != null && ss.DisplayData)
                    SterilizationInfo.Add(new SterilizationData(this.Children, ss));
            }

            var c = new TaggableDataGridTextColumn { Tag = s };
            BindingOperations.SetBinding(c, DataGridColumn.HeaderProperty, new CultureAwareBinding("Name") { Source = s });
            // Each cell binds to the row's Stats entry for this statistic's UniqueName. Sorting
            // uses Value instead of the formatted Result text.
            c.Binding = new CultureAwareBinding("Stats[" + s.UniqueName + "].Result");
            c.SortMemberPath = "Stats[" + s.UniqueName + "].Value";
            c.HeaderStyle = _window.StatGrid.Resources["GreyGridColumnHeaderStyle"] as Style;
            // Inserting at Count - 1 keeps the last column last: from [A, last], B goes to index
            // 1, giving [A, B, last]. On an empty grid Math.Max gives index 0.
            _window.StatGrid.Columns.Insert(Math.Max(_window.StatGrid.Columns.Count - 1, 0), c);
            DisplayIndices.Add(c);

            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn)).AddValueChanged(c, ColumnPropertyChanged);
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty, typeof(DataGridColumn)).AddValueChanged(c, ColumnPropertyChanged);

            // Existing rows get the new statistic; rows added later get it from the Statistics
            // collection.
            foreach (var vm in _statlist)
                vm.AddStatistic(s);
            s.PropertyChanged += stat_PropertyChanged;

        }
		
		/// <summary>
		/// Any property change on a statistic calls UpdateLastUser. A change of DisplayData on a
		/// sterilization statistic also adds or removes its sterilization entry.
		/// </summary>
		private void stat_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName.Equals("DisplayData"))
			{
				var stat = sender as SterilizationStatistic;
				if(stat != null)
					ProcessSterilizationStatDisplayChanged(stat);
			}
			UpdateLastUser();
		}
		
		private void ProcessSterilizationStatDisplayChanged(SterilizationStatistic stat)
		{
			if(stat.DisplayData)
			{
				this.SterilizationInfo.Add(new SterilizationData(Children, stat));
			}
			else
			{
				RemoveSterilizationData(stat);
			}
		}
		
		private void RemoveSterilizationData(SterilizationStatistic stat)
		{
			// Only the first entry for the statistic is disposed and removed.
			SterilizationData sd = SterilizationInfo.FirstOrDefault(a => a.Statistic == stat);
			if(sd != null)
			{
				sd.Dispose();
				SterilizationInfo.Remove(sd);
			}
		}

        private void DatasetGridColumnPropertyChanged(object sender, EventArgs e)
        {
            // Changes made before the grid loads, such as restored widths or layout passes, do not
            // call UpdateLastUser.
            if (this._window.DatasetGrid.IsLoaded)
                UpdateLastUser();
        }

        private void ColumnPropertyChanged(object sender, System.EventArgs e)
        {
            if (this._window.StatGrid.IsLoaded) //prevent before window has been displayed, since we'll display the defaults after observable collection events
                UpdateLastUser();
        }

        #endregion

        #region Remove Columns

        /// <summary>
        /// Removes everything AddColumn set up: the sterilization entry, the property handler, the
        /// column, its DisplayIndices entry, its width and order listeners, and each row's value
        /// for this statistic.
        /// </summary>
        private void RemoveColumn(Statistic s)
        {
            var ss = s as SterilizationStatistic;
            if (ss != null)
                RemoveSterilizationData(ss);
            s.PropertyChanged -= stat_PropertyChanged;
            TaggableDataGridTextColumn dcol = DisplayIndices.FirstOrDefault(a => a.Tag == s);

            _window.StatGrid.Columns.Remove(dcol);
            DisplayIndices.Remove(dcol);

            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn)).RemoveValueChanged(dcol, ColumnPropertyChanged);
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty, typeof(DataGridColumn)).RemoveValueChanged(dcol, ColumnPropertyChanged);

            foreach (var row in _statlist)
                row.Stats.Remove(s.UniqueName);
        }

        /// <summary>
        /// The view may still be in Children here, so it is excluded explicitly. The summary is
        /// removed only when no other DatasetViewState in Children shows the same dataset. If two
        /// views show dataset D, removing one keeps D's summary.
        /// </summary>
        private void RemoveDatasetSummary(Reports.DSViewStates.ViewStateBase view)
        {
            var datasetViewState = view as DatasetViewState;
            DatasetSummaryVM ds = null;
            if (datasetViewState != null)
            {
                if (Children.OfType<DatasetViewState>().Count(a => a != datasetViewState && a.Dataset == datasetViewState.Dataset) == 0)
                {
                    ds = DatasetSummaries.FirstOrDefault(a => a.Dataset == datasetViewState.Dataset);
                    if (ds != null)
                        _datasetSummaries.Remove(ds);
                }
            }
        }

        private void RemoveRow(Reports.DSViewStates.ViewStateBase view)
        {
            // A row is matched by the view state its view model wraps; its view model is disposed
            // before the row is removed.
            StatisticsGridRow vm = _statlist.FirstOrDefault(a => a.View.ViewState == view);
            if (vm != null)
            {
                vm.Dispose();
                _statlist.Remove(vm);
            }
        }

        #endregion

        #endregion

        protected override void ViewStateAdded(System.Collections.Generic.IList<Reports.DSViewStates.ViewStateBase> addedViews)
        {
            base.ViewStateAdded(addedViews);
            // default statistics made without a unit take the first shown channel's, as the statistics manager gives new ones
            // (channels are added one by one: a hidden channel waits for a shown one of its logger, if it has one)
            var firstUnit = Children.OfType<DatasetViewState>().Where(a => a.Visible).Select(a => a.Unit).FirstOrDefault();
            // For example, when no child is visible and none of the added views' devices has an
            // enabled, visible channel, the first child's unit is used. When an added device does
            // have such a channel, firstUnit stays null. All returns true when no DatasetViewState
            // was added.
            if (firstUnit == null && addedViews.OfType<DatasetViewState>().All(a => !a.Dataset.Device.Channels.Any(c => c.Enabled && c.Visible)))
                firstUnit = Children.FirstOrDefault()?.Unit;
            foreach (var statistic in Statistics.OfType<ISetUnitDefault>())
                statistic.SetUnitDefault(firstUnit);
            // Units are set before rows are built, so new rows compute with the updated defaults.
            foreach (var view in addedViews)
            {
                this.AddRow(view);
                this.AddDatasetSummary(view);
            }
        }

        protected override void ViewStateRemoved(System.Collections.Generic.IList<Reports.DSViewStates.ViewStateBase> removedViews)
        {
            // Rows and summaries are removed after the base class handles the removal.
            base.ViewStateRemoved(removedViews);
            foreach (var view in removedViews)
            {
                this.RemoveRow(view);
                this.RemoveDatasetSummary(view);
            }
        }

        public override object Content
        {
            // The window built in SetDefaults is what the report displays.
            get { return _window; }
        }

        public override void Dispose()
        {
            // Iterating over a snapshot allows removing from the collection during the loop. Each
            // removal raises CollectionChanged, so RemoveColumn unhooks that statistic's handlers
            // and listeners.
            foreach (var s in Statistics.ToArray())
                Statistics.Remove(s);
            foreach (var col in _window.DatasetGrid.Columns)
            {
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn)).RemoveValueChanged(col, DatasetGridColumnPropertyChanged);
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(DataGridColumn.DisplayIndexProperty, typeof(DataGridColumn)).RemoveValueChanged(col, DatasetGridColumnPropertyChanged);
            }

            base.Dispose();
        }

    }

}
