/*
 * Presents the readings of a report's child view states as a table: each child becomes one value
 * column of an MTDataGrid, and rows are built by merging the children's timestamps, with time
 * marker rows slotted in by time. Populate rebuilds the whole row list, while InsertPoint patches
 * newly added readings into the existing rows. After either, UpdateVisibility collapses rows
 * outside the shared date range and UpdateTimeDelta passes the first and last shown times to the
 * TimeDeltaSyncObject that the delta column reads. Selection runs both ways: a child's
 * SelectedIndex moves the grid selection, and double-clicking a value cell sets that child's
 * SelectedIndex. Column widths, order and visibility are written through ISerializable and read
 * back by version in the streaming constructor and OnDeserialized.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Input;
using VelleNix;
using MTCommon.Extensions.GeneralExtensions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using MTControls;

namespace LORRIRIA.Reports.Grid
{
    [Serializable]
    public class MTGrid : MTReport, ISerializable
    {
        #region Private Members
        /// <summary>
        /// Set only in the SelectedIndex branch of OnViewPropertyChanged. It is cleared only after
        /// Grid_IsVisibleChanged has actually scrolled.
        /// </summary>
        private bool _isScrollPending;   // tells if there is a scroll pending for this grid, will be true if grid gets its selected index changed while not visible
        /// <summary>
        /// Rows shown by the grid: MTDataGridRow readings and MTGridMarkerRow markers in time
        /// order. Populate replaces the whole collection, while marker handling and InsertPoint
        /// edit it in place.
        /// </summary>
        private ObservableCollection<MTGridRow> _List;
        /// <summary>
        /// Kept in a field so the date range handlers registered in InitializeTimesliceObserver
        /// stay attached to the current Children.DateRangeVM.
        /// </summary>
        private PropertyObserver<DateRangeViewModel> _DateRangeObserver;
        /// <summary>
        /// Backing field of Grid, assigned once by CreateDataGrid on each construction path.
        /// </summary>
        private MTDataGrid dyl;
        /// <summary>
        /// The same instance is handed to the delta column as its TimeSync and as its converter
        /// parameter, so UpdateTimeDelta changes what that column displays.
        /// </summary>
        private TimeDeltaSyncObject _timeDeltaSync = new TimeDeltaSyncObject();
        /// <summary>
        /// Position in List of the first row left visible by UpdateVisibility, or -1 when none is
        /// visible. OnViewPropertyChanged subtracts it to turn a List position into a grid
        /// SelectedIndex while the date range filter is on.
        /// </summary>
        private int firstVisibleRow = -1;
        /// <summary>
        /// Value columns only, kept parallel to Children: UpdateColumns binds entry i to
        /// Children[i] and to Values[i] of each row. The fixed date, time and delta columns are not
        /// in this list.
        /// </summary>
        private List<TaggableDataGridTextColumn> DisplayIndices = new List<TaggableDataGridTextColumn>();
        #endregion //Private Members

        #region Constructors
        /// <summary>
        /// Shared setup for the public constructors. When childrenInitialized is true, the caller
        /// is about to replace Children, so hooking the date range observer is left to that caller.
        /// Otherwise the observer would watch a DateRangeVM that is about to be discarded.
        /// </summary>
        private MTGrid(bool childrenInitialized)
        {
            // The untitled resource name is used only when the base report asks for a default
            // title.
            if (UserDefaultTitle)
            {
                _title = Resources.UntitledGrid;
            }

            List = new ObservableCollection<MTGridRow>();
            Grid = CreateDataGrid(); 
            Grid.IsVisibleChanged += Grid_IsVisibleChanged;
            // The observer binds to Children.DateRangeVM as it is at this moment, which is why it
            // must wait for any Children replacement.
            if (!childrenInitialized)
            {
                InitializeTimesliceObserver();                
            }
        }

        internal MTGrid()
            : this(false)
        {
        }

        /// <summary>
        /// Takes over children, cooling flags, time markers and the read-only flag from another
        /// report. A null baseReport chains to this(false), so it still gets an empty grid with the
        /// observer hooked.
        /// </summary>
        public MTGrid(MTReport baseReport)
            : this(baseReport != null)
        {
            if (baseReport != null)
            {
                Children = baseReport.Children;
                CoolingFlags = baseReport.CoolingFlags;
                TimeMarkerCollections = baseReport.TimeMarkerCollections;
                IsReadOnly = baseReport.IsReadOnly;
                // Runs only after Children has been replaced, so the handlers watch the new
                // DateRangeVM rather than the one built by default.
                InitializeTimesliceObserver();
            }
        }

        public MTGrid(Dataset dataset)
            : this(false)
        {
            AddDataset(dataset);
        }

        /// <summary>
        /// Each block below reads only the keys present from a given stream version onward.
        /// Settings missing from older streams keep their field initializers, for example a width
        /// of 100 and the date column at location 1. The date range observer is not hooked here;
        /// OnDeserialized hooks it once the stored children are in place.
        /// </summary>
        public MTGrid(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            List = new ObservableCollection<MTGridRow>();

            Grid = CreateDataGrid();
            Grid.IsVisibleChanged += Grid_IsVisibleChanged; // as a new grid: a reading picked while hidden is scrolled to when shown

            // From version 1 on. The per-column width and location arrays wait in temporary fields
            // because OnDeserialized is where they are applied to the value columns.
            if (DeserializationVersion > 0)
            {
                tempColumnWidths = (int[])info.GetValue(DATA_COLUMN_WIDTHS, typeof(int[]));
                tempColumnLocations = (int[])info.GetValue(DATA_COLUMN_LOCATIONS, typeof(int[]));
                ColWidthDate = info.GetInt32(COLUMN_WIDTH_DATE);
                ColWidthTime = info.GetInt32(COLUMN_WIDTH_TIME);
                ColWidthDelta = info.GetInt32(COLUMN_WIDTH_DELTA);
                ColVisibleDate = info.GetBoolean(COLUMN_VISIBILE_DATE);
                ColVisibleTime = info.GetBoolean(COLUMN_VISIBILE_TIME);
                ColVisibleDelta = info.GetBoolean(COLUMN_VISIBILE_DELTA);
            }

            // Time zone column settings exist only in version 3 and later streams.
            if (DeserializationVersion > 2)
            {
                ColWidthTimeZone = info.GetInt32(COLUMN_WIDTH_TIMEZONE);
                ColVisibleTimeZone = info.GetBoolean(COLUMN_VISIBILE_TIMEZONE);
            }

            // Number column settings and the locations of all fixed columns exist only from
            // version 5 on.
            if (DeserializationVersion > 4)
            {
                ColVisibleNumber = info.GetBoolean(COLUMN_VISIBILE_NUMBER);
                ColWidthNumber = info.GetInt32(COLUMN_WIDTH_NUMBER);
                ColLocationNumber = info.GetInt32(COLUMN_LOCATION_NUMBER);                
                ColLocationDate = info.GetInt32(COLUMN_LOCATION_DATE);
                ColLocationTime = info.GetInt32(COLUMN_LOCATION_TIME);
                ColLocationTimeZone = info.GetInt32(COLUMN_LOCATION_TIMEZONE);
                ColLocationDelta = info.GetInt32(COLUMN_LOCATION_DELTA);
            }

            // Alarm column settings exist from version 8 on. Older streams keep the alarm column
            // visibility taken from the application setting.
            if (DeserializationVersion > 7)
            {
                ColVisibleAlarms = info.GetBoolean(COLUMN_VISIBLE_ALARMS);
                ColWidthAlarms = info.GetInt32(COLUMN_WIDTH_ALARMS);
                ColLocationAlarms = info.GetInt32(COLUMN_LOCATION_ALARMS);
            }
        }
        #endregion //Constructors

        #region Mimic GridViewData

        /// <summary>
        /// Replacing the collection raises a List change notification. Adding, removing or moving
        /// rows is reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<MTGridRow> List
        {
            get { return _List; }
            set
            {
                if (ReferenceEquals(value, _List)) return;
                _List = value;
                OnPropertyChanged("List");
            }
        }
        #endregion

        #region Content

        /// <summary>
        /// The report's visible content is the data grid itself.
        /// </summary>
        public override object Content
        {
            get { return Grid; }
        }

        public MTDataGrid Grid
        {
            get { return dyl; }
            private set { dyl = value; }
        }

        #endregion

        #region Properties

        public override ReportType Type
        {
            get { return ReportType.Grid; }
        }

        private bool _ColVisibleNumber;

        /// <summary>
        /// Every fixed-column setting below follows the same pattern. Assigning the current value
        /// returns early, with no notification and no UpdateLastUser call. Any real change notifies
        /// and then calls UpdateLastUser.
        /// </summary>
        public bool ColVisibleNumber
        {
            get { return _ColVisibleNumber; }
            set
            {
                if (value == _ColVisibleNumber)
                    return;
                _ColVisibleNumber = value;
                OnPropertyChanged("ColVisibleNumber");
                UpdateLastUser();
            }
        }

        private bool _ColVisibleDelta = true;

        public bool ColVisibleDelta
        {
            get { return _ColVisibleDelta; }
            set
            {
                if (value == _ColVisibleDelta)
                    return;
                _ColVisibleDelta = value;
                OnPropertyChanged("ColVisibleDelta");
                UpdateLastUser();
            }
        }

        private bool _ColVisibleDate = true;

        public bool ColVisibleDate
        {
            get { return _ColVisibleDate; }
            set
            {
                if (value == _ColVisibleDate)
                    return;
                _ColVisibleDate = value;
                OnPropertyChanged("ColVisibleDate");
                UpdateLastUser();
            }
        }

        private bool _ColVisibleTime = true;

        public bool ColVisibleTime
        {
            get { return _ColVisibleTime; }
            set
            {
                if (value == _ColVisibleTime)
                    return;
                _ColVisibleTime = value;
                OnPropertyChanged("ColVisibleTime");
                UpdateLastUser();
            }
        }

        private bool _ColVisibleTimeZone = true;

        public bool ColVisibleTimeZone
        {
            get { return _ColVisibleTimeZone; }
            set
            {
                if (value == _ColVisibleTimeZone)
                    return;
                _ColVisibleTimeZone = value;
                OnPropertyChanged("ColVisibleTimeZone");
                UpdateLastUser();
            }
        }

        /// <summary>
        /// Unlike the other visibility flags, the default comes from the application settings when
        /// the field is initialised.
        /// </summary>
        private bool _ColVisibleAlarms = Settings.Default.DisplayAlarmsColumnInDataTable;

        public bool ColVisibleAlarms
        {
            get { return _ColVisibleAlarms; }
            set
            {
                if (value == _ColVisibleAlarms)
                    return;
                _ColVisibleAlarms = value;
                OnPropertyChanged("ColVisibleAlarms");
                UpdateLastUser();
            }
        }

        /// <summary>
        /// Starting width of every fixed column until it is set or read from a stream.
        /// </summary>
        private const int DEFAULT_COLUMN_WIDTH = 100;

        private int _ColWidthNumber = DEFAULT_COLUMN_WIDTH;

        public int ColWidthNumber
        {
            get { return _ColWidthNumber; }
            set
            {
                if (value == _ColWidthNumber)
                    return;
                _ColWidthNumber = value;
                OnPropertyChanged("ColWidthNumber");
                UpdateLastUser();
            }
        }

        private int _ColWidthDate = DEFAULT_COLUMN_WIDTH;

        public int ColWidthDate
        {
            get { return _ColWidthDate; }
            set
            {
                if (value == _ColWidthDate)
                    return;
                _ColWidthDate = value;
                OnPropertyChanged("ColWidthDate");
                UpdateLastUser();
            }
        }

        private int _ColWidthDelta = DEFAULT_COLUMN_WIDTH;

        public int ColWidthDelta    
        {
            get { return _ColWidthDelta; }
            set
            {
                if (value == _ColWidthDelta)
                    return;
                _ColWidthDelta = value;
                OnPropertyChanged("ColWidthDelta");
                UpdateLastUser();
            }
        }


        private int _ColWidthTime = DEFAULT_COLUMN_WIDTH;

        public int ColWidthTime
        {
            get { return _ColWidthTime; }
            set
            {
                if (value == _ColWidthTime)
                    return;
                _ColWidthTime = value;
                OnPropertyChanged("ColWidthTime");
                UpdateLastUser();
            }
        }


        private int _ColWidthTimeZone = DEFAULT_COLUMN_WIDTH;

        public int ColWidthTimeZone
        {
            get { return _ColWidthTimeZone; }
            set
            {
                if (value == _ColWidthTimeZone)
                    return;
                _ColWidthTimeZone = value;
                OnPropertyChanged("ColWidthTimeZone");
                UpdateLastUser();
            }
        }

        private int _ColWidthAlarms = DEFAULT_COLUMN_WIDTH;

        public int ColWidthAlarms
        {
            get { return _ColWidthAlarms; }
            set
            {
                if (value == _ColWidthAlarms)
                    return;
                _ColWidthAlarms = value;
                OnPropertyChanged("ColWidthAlarms");
                UpdateLastUser();
            }
        }

        /// <summary>
        /// The default locations give the left-to-right order number 0, date 1, time 2, time zone
        /// 3, delta 4 and alarms 5.
        /// </summary>
        private int _ColLocationNumber;

        public int ColLocationNumber
        {
            get { return _ColLocationNumber; }
            set
            {
                if (_ColLocationNumber.Equals(value))
                    return;
                _ColLocationNumber = value;
                OnPropertyChanged("ColLocationNumber");
                UpdateLastUser();
            }
        }

        private int _ColLocationDate = 1;

        public int ColLocationDate
        {
            get { return _ColLocationDate; }
            set
            {
                if (_ColLocationDate.Equals(value))
                    return;
                _ColLocationDate = value;
                OnPropertyChanged("ColLocationDate");
                UpdateLastUser();
            }
        }

        private int _ColLocationTime = 2;

        public int ColLocationTime
        {
            get { return _ColLocationTime; }
            set
            {
                if (_ColLocationTime.Equals(value))
                    return;
                _ColLocationTime = value;
                OnPropertyChanged("ColLocationTime");
                UpdateLastUser();
            }
        }

        private int _ColLocationTimeZone = 3;

        public int ColLocationTimeZone
        {
            get { return _ColLocationTimeZone; }
            set
            {
                if (_ColLocationTimeZone.Equals(value))
                    return;
                _ColLocationTimeZone = value;
                OnPropertyChanged("ColLocationTimeZone");
                UpdateLastUser();
            }
        }

        private int _ColLocationDelta = 4;

        public int ColLocationDelta
        {
            get { return _ColLocationDelta; }
            set
            {
                if (_ColLocationDelta.Equals(value))
                    return;
                _ColLocationDelta = value;
                OnPropertyChanged("ColLocationDelta");
                UpdateLastUser();
            }
        }

        private int _ColLocationAlarms = 5;

        public int ColLocationAlarms
        {
            get { return _ColLocationAlarms; }
            set
            {
                if (value == _ColLocationAlarms)
                    return;
                _ColLocationAlarms = value;
                OnPropertyChanged("ColLocationAlarms");
                UpdateLastUser();
            }
        }

        /// <summary>
        /// Hold the stored value-column layout only between the streaming constructor and
        /// OnDeserialized, which sets both back to null.
        /// </summary>
        private int[] tempColumnWidths;
        private int[] tempColumnLocations;

        /// <summary>
        /// These strings are the keys in saved streams and are shared by GetObjectData and the
        /// streaming constructor. Renaming one would make GetValue fail on streams saved with the
        /// old name.
        /// </summary>
        private const string DATA_COLUMN_WIDTHS = "ColumnWidths";
        private const string COLUMN_WIDTH_NUMBER = "ColWidthNumber";
        private const string COLUMN_WIDTH_DATE = "ColWidthDate";
        private const string COLUMN_WIDTH_TIME = "ColWidthTime";
        private const string COLUMN_WIDTH_TIMEZONE = "ColWidthTimeZone";
        private const string COLUMN_WIDTH_DELTA = "ColWidthDelta";
        private const string COLUMN_WIDTH_ALARMS = "ColWidthAlarms";
        private const string COLUMN_VISIBILE_NUMBER = "ColVisibleNumber";
        private const string COLUMN_VISIBILE_DATE = "ColVisibleDate";
        private const string COLUMN_VISIBILE_TIME = "ColVisibleTime";
        private const string COLUMN_VISIBILE_TIMEZONE = "ColVisibleTimeZone";
        private const string COLUMN_VISIBILE_DELTA = "ColVisibleDelta";
        private const string COLUMN_VISIBLE_ALARMS = "ColVisibleAlarms";
        private const string COLUMN_LOCATION_NUMBER = "ColLocationNumber";
        private const string COLUMN_LOCATION_DATE = "ColLocationDate";
        private const string COLUMN_LOCATION_TIME = "ColLocationTime";
        private const string COLUMN_LOCATION_TIMEZONE = "ColLocationTimeZone";
        private const string COLUMN_LOCATION_DELTA = "ColLocationDelta";
        private const string COLUMN_LOCATION_ALARMS = "ColLocationAlarms";
        private const string DATA_COLUMN_LOCATIONS = "ColumnLocations";
        #endregion //Properties
             
        #region Event Handlers

        /// <summary>
        /// Completes a scroll deferred while the grid was hidden. If nothing is selected when the
        /// grid appears, the flag stays set for the next visibility change.
        /// </summary>
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_isScrollPending && Grid != null && Grid.IsVisible && Grid.SelectedItem != null)
            {
                Grid.ScrollIntoView(Grid.SelectedItem);
                _isScrollPending = false;
            }
        }

        /// <summary>
        /// Start, end and Visible of the date range all trigger the same handler. UpdateVisibility
        /// runs first because UpdateTimeDelta reads the row Visibility values it sets.
        /// </summary>
        private void InitializeTimesliceObserver()
        {
            _DateRangeObserver = new PropertyObserver<DateRangeViewModel>(Children.DateRangeVM)
             .RegisterHandler(n => n.StartDate, nullObj =>
             {
                 UpdateVisibility();
                 UpdateTimeDelta();
             })
             .RegisterHandler(n => n.EndDate, nullObj =>
             {
                 UpdateVisibility();
                 UpdateTimeDelta();
             })
             .RegisterHandler(n => n.Visible, nullObj =>
             {
                 UpdateVisibility();
                 UpdateTimeDelta();
             });
        }
        #endregion //Event Handlers

        #region Serialization

        /// <summary>
        /// Runs after the whole object graph is restored. Stored widths and display indices are
        /// applied pairwise, up to the shorter of the value columns and the stored widths. For
        /// example, with 3 columns and 5 stored widths, only the first 3 are applied.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialization(StreamingContext ctxt)
        {
            InitializeTimesliceObserver(); // the stored children are in place now
            for (int i = 0; tempColumnWidths != null && i < Math.Min(DisplayIndices.Count, tempColumnWidths.Length); i++)
            {
                DisplayIndices[i].Width = new DataGridLength(tempColumnWidths[i]);
                DisplayIndices[i].DisplayIndex = tempColumnLocations[i];
            }

            // The report starts out unmodified after the layout has been restored.
            Modified = false;
            tempColumnWidths = null;
            tempColumnLocations = null;
        }

        /// <summary>
        /// Views added to the report become new value columns, after the base handling has run.
        /// </summary>
        protected override void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
            base.ViewStateAdded(addedViews);
            AddSeries(addedViews);
        }

        /// <summary>
        /// Each removed view loses its column one at a time. RemoveSeries rebuilds rows and rebinds
        /// columns after each removal.
        /// </summary>
        protected override void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            base.ViewStateRemoved(removedViews);

            foreach (ViewStateBase state in removedViews)
                RemoveSeries(state);
        }
        #endregion

        #region Methods

        #region Add and Remove series

        /// <summary>
        /// adds a series(column) to the grid
        /// </summary>
        public void AddSeries(ViewStateBase viewState)
        {
            AddSeries(new[] { viewState });
        }

        /// <summary>
        /// When the grid has no value columns yet, the first state decides the header mode, so
        /// states must not be empty in that case. New columns are appended at the end, and
        /// UpdateColumns then rebinds every column by position in Children. SetColumnVisibilities
        /// runs last so hidden children start with collapsed columns.
        /// </summary>
        public void AddSeries(IList<ViewStateBase> states)
        {
            if (DisplayIndices.Count == 0)
                Children.HeaderMode = states[0].HeaderMode;
            foreach (ViewStateBase state in states)
                state.ViewPointsChanged += state_ViewPointsChanged;
            Populate();
            AddColumn(states.Count);
            SetColumnVisibilities();
        }

        /// <summary>
        /// removes a series(column) from the grid
        /// </summary>
        private void RemoveSeries(ViewStateBase viewState)
        {
            // The column is found by its Tag, which UpdateColumns sets to the child it shows.
            viewState.ViewPointsChanged -= state_ViewPointsChanged;
            TaggableDataGridTextColumn column = DisplayIndices.FirstOrDefault(a => ReferenceEquals(a.Tag, viewState));
            Grid.Columns.Remove(column);
            DisplayIndices.Remove(column);

            // Later columns move down one index, so they are rebound. For example, with columns A,
            // B, C and B removed, the former C column becomes index 1 and binds to Values[1]. This
            // is skipped once the report is disposed.
            if (!IsDisposed)
            {
                Populate();
                UpdateColumns();
            }
        }
        #endregion Add and Remove series

        #region Localization

        /// <summary>
        /// Rebuilds the date column binding with the current DateTimeFormat and refreshes value
        /// column headers and formats. It also recomputes marker times and re-raises alarm
        /// properties on a snapshot of the data rows.
        /// </summary>
        public override void RefreshLocalization()
        {
            base.RefreshLocalization();
            Grid.ColumnDate.Binding = new CultureAwareBinding("TimestampFormat") { StringFormat = Settings.Default.DateTimeFormat };
            UpdateColumns();
            foreach (TimeMarkerCollection coll in TimeMarkerCollections)
                coll.RefreshTime();
            foreach (MTDataGridRow row in List.OfType<MTDataGridRow>().ToArray())
                row.AlarmAggregator.ForcePropChanged();
        }
        #endregion

        #region Time Markers Stuff

        /// <summary>
        /// Ignored when there are no rows. Populate adds the marker later from
        /// TimeMarkerCollections. The marker row goes just before the first row whose UTC time is
        /// at or after the marker's, so a marker tied with a reading comes before it. If no row is
        /// later, the marker row is appended. Only inserted markers are subscribed to TimeChanged.
        /// </summary>
        protected override void ProcessAddTimeMarker(TimeMarker marker)
        {
            if (List.Count == 0)
                return;

            MTGridMarkerRow markerRow = new MTGridMarkerRow(marker);
            if (marker.Time.ToUniversalTime() <= List[0].Time.ToUniversalTime())
                List.Insert(0, markerRow);
            else
            {
                MTGridRow afterRow = List.FirstOrDefault(a => marker.Time.ToUniversalTime() <= a.Time.ToUniversalTime());
                int afterIndex = List.IndexOf(afterRow);
                if (afterIndex < 0)
                    List.Add(markerRow);
                else
                    List.Insert(afterIndex, markerRow);
            }

            marker.TimeChanged += marker_TimeChanged;
        }

        /// <summary>
        /// Removes and disposes the marker's row if one exists. The handler is detached either way.
        /// </summary>
        protected override void ProcessRemoveTimeMarker(TimeMarker marker)
        {
            MTGridMarkerRow remove = List.OfType<MTGridMarkerRow>().SingleOrDefault(a => a.Marker == marker);
            if (remove != null)
            {
                List.Remove(remove);
                remove.Dispose();
            }
            marker.TimeChanged -= marker_TimeChanged;
        }

        /// <summary>
        /// Moves an existing marker row to its new place. Example: rows [R0 10:00, M, R1 10:05, R2
        /// 10:10], and M changes to 10:07. The first later row is R2 at index 3. Because M sits
        /// before it, the target becomes 2, and Move(1, 2) gives [R0, R1, M, R2]. With no later
        /// row, the marker moves to the end.
        /// </summary>
        private void marker_TimeChanged(TimeMarker marker, MarkerTimeChangedEventArgs e)
        {
            MTGridMarkerRow markerRow = List.OfType<MTGridMarkerRow>().SingleOrDefault(a => a.Marker == marker);
            if (markerRow == null)
                return;
            int markerIndex = List.IndexOf(markerRow);
            MTGridRow afterRow = List.FirstOrDefault(a => a != markerRow && marker.Time.ToUniversalTime() <= a.Time.ToUniversalTime()); // the row already shows the new time
            int afterIndex;
            if (afterRow == null)
                afterIndex = List.Count - 1;
            else
            {
                afterIndex = List.IndexOf(afterRow);
                if (markerIndex < afterIndex)
                    afterIndex--;
            }
            // Moves only when the position actually changes.
            if (markerIndex != afterIndex)
            {
                if (afterIndex < 0)
                    List.Move(markerIndex, 0);
                else
                    List.Move(markerIndex, afterIndex);
            }
        }
        #endregion

        #region Columns

        private void AddColumn()
        {
            AddColumn(1);
        }

        /// <summary>
        /// Appends empty text columns to the grid and to DisplayIndices. UpdateColumns then sets
        /// binding, header and style on all value columns, not only the new ones.
        /// </summary>
        private void AddColumn(int columns)
        {
            for (int i = 0; i < columns; i++)
            {
                TaggableDataGridTextColumn col = new TaggableDataGridTextColumn();

                Grid.Columns.Add(col);
                DisplayIndices.Add(col);
            }
            UpdateColumns();
        }

        private void UpdateColumns()
        {
            // If we have any null datasets don't update our column headers or time format
            // because it will cause a crash on save.
            // This can happen when we are exiting a view with datasets open.  The close all datasets happens
            // before the long running save (meaning the close done right away, but the save takes 20-30 seconds).
            // We have removed all old datasets, have new placeholders for new datasets.
            if (Children.Datasets.Contains(null))
                return;

            // No value columns means there is nothing to bind.
            if (DisplayIndices.Count == 0)
                return;

            // The time column format depends on the datasets' reading rates, so it is recomputed
            // whenever columns are rebound.
            UpdateTimeFormat();

            // We want to limit our entrance into the for loop to number of aggregators.
            // However, we possibly have less columns than aggregators, hence the Min() call
            // We should always have at least as many columns as aggregators.
            for (int i = 0; i < Math.Min(Children.Count, DisplayIndices.Count); i++)
            {
                DisplayIndices[i].Tag = Children[i];
                DisplayIndices[i].Index = i;
                // Cell i shows Values[i] of the row. RoundValueConverter receives the child's
                // Resolution, and the result is then formatted with the child's ValueStringFormat.
                // The binding is one-way, so grid edits never reach the data.
                DisplayIndices[i].Binding = new CultureAwareBinding("currentRow.Values[" + i + "].Value")
                {
                    StringFormat = Children[i].ValueStringFormat,
                    Converter = RoundValueConverter.Instance,
                    ConverterParameter = Children[i].Resolution,
                    Mode = BindingMode.OneWay
                };
                DisplayIndices[i].Header = GetColumnHeaderString(i);
                // Sorting is turned off, so rows stay in the time order the marker and insert
                // logic depends on.
                DisplayIndices[i].CanUserSort = false;

                // Each value column gets its own style based on the grid's cell style. It adds
                // right alignment and the double-click handler that selects the clicked reading in
                // its child.
                DisplayIndices[i].CellStyle = new Style()
                {
                    TargetType = typeof(DataGridCell),
                    BasedOn = Grid.CellStyle,
                    Setters=
                    {
                        new EventSetter(){Event=Control.MouseDoubleClickEvent, Handler=new MouseButtonEventHandler(DataGridCell_MouseDoubleClick)},
                        new Setter(){Property=TextBlock.TextAlignmentProperty, Value = TextAlignment.Right}
                    }
                };
            }
        }

        /// <summary>
        /// Rebinds the time column to TimestampFormat. GetTimeBaseString picks the format string
        /// from the reading rates of all datasets.
        /// </summary>
        internal void UpdateTimeFormat()
        {
            DataGridTextColumn timeCol = Grid.ColumnTime;
            CultureAwareBinding timeBinding = new CultureAwareBinding("TimestampFormat");
            timeBinding.StringFormat = GetTimeBaseString(Children.Datasets.Select(a => a.ReadingRate.Seconds));
            timeCol.Binding = timeBinding;
        }

        /// <summary>
        /// Builds "header - title unit" from the child at that index. For example, header "Ch1",
        /// title "Temp" and unit label "C" give "Ch1 - Temp C".
        /// </summary>
        public string GetColumnHeaderString(int aggregatorIndex)
        {
            ViewStateBase aggregator = Children[aggregatorIndex];
            return string.Format("{0} - {1} {2}", aggregator.ChannelHeaderText, aggregator.Title, aggregator.Unit.Label);
        }
        #endregion

        #region View property has changed

        /// <summary>
        /// The sender's position in Children selects its column. Changes are ignored when there are
        /// no value columns or the position is past the last column. The base handler always runs
        /// afterwards.
        /// </summary>
        protected override void OnViewPropertyChanged(ViewStateBase viewSender, PropertyChangedEventArgs args)
        {
            if (DisplayIndices.Count > 0)
            {
                int viewIndex = Children.IndexOf(viewSender);

                if (viewIndex < DisplayIndices.Count)
                {
                    TaggableDataGridTextColumn col = DisplayIndices[viewIndex];
                    switch (args.PropertyName)
                    {
                        case "Title":
                            col.Header = GetColumnHeaderString(viewIndex);
                            break;
                        // Collapses or shows the column, then re-aggregates alarms on a snapshot
                        // of the data rows so hidden channels stop counting.
                        case "Visible":
                            col.Visibility = viewSender.Visible ? Visibility.Visible : Visibility.Collapsed;
                            foreach (MTDataGridRow row in List.ToArray().OfType<MTDataGridRow>())
                            {
                                row.AlarmAggregator.ReAggregate();
                            }
                            break;
                        // A timebase change or any display setting change rebinds all columns,
                        // which also refreshes the time format.
                        case "TimebaseChanged":
                            UpdateColumns();
                            break;
                        case "Resolution":
                        case "Unit":
                        case "ValueStringFormat":
                        case "ChannelHeaderText":
                            UpdateColumns();
                            break;
                        // The view's index is mapped to a List position by matching time. With the
                        // date range filter on, the grid index is shifted by firstVisibleRow. For
                        // example, if the first visible row is 5 and the reading is at position 8,
                        // the grid index is 3. A miss (-1) stays -1. An out-of-range view index,
                        // including -1, maps to position 0.
                        case "SelectedIndex":
                            int rowIndex = IndexViewToAbsolute(viewSender.SelectedIndex, viewSender);
                            if (Children.DateRangeVM.Visible)
                                Grid.SelectedIndex = rowIndex < 0 ? -1 : Math.Max(0, rowIndex - firstVisibleRow);
                            else
                                Grid.SelectedIndex = rowIndex;                            

                            if (Grid.SelectedIndex > -1)
                            {
                                // The current item is moved using the unshifted List position.
                                Grid.Items.MoveCurrentTo(List[rowIndex]);
                                // Scrolling a hidden grid is deferred to Grid_IsVisibleChanged.
                                if (!Grid.IsVisible)
                                {
                                    _isScrollPending = true;
                                }
                                else if (Grid.SelectedItem != null)
                                {
                                    Grid.ScrollIntoView(Grid.SelectedItem);
                                }
                            }
                            break;
                    }
                }
            }

            base.OnViewPropertyChanged(viewSender, args);
        }
        #endregion
        #region private methods

        /// <summary>
        /// Only collapses columns of hidden children and never makes a column visible. It assumes
        /// DisplayIndices has at least as many entries as Children.
        /// </summary>
        private void SetColumnVisibilities()
        {
            foreach (ViewStateBase child in Children)
            {
                if (child.Visible)
                    continue;

                int index = Children.IndexOf(child);
                TaggableDataGridTextColumn col = DisplayIndices[index];
                col.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The grid's DataContext is this report, so its bindings resolve against report
        /// properties. The delta column shows each row's Time through
        /// TimeDeltaSingleValueConverter, using the shared sync object.
        /// </summary>
        private MTDataGrid CreateDataGrid()
        {
            MTDataGrid grid = new MTDataGrid();
            grid.DataContext = this;
            grid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
            grid.deltaColumn.TimeSync = _timeDeltaSync;
            grid.deltaColumn.Binding = new Binding("Time") { Converter = TimeDeltaSingleValueConverter.Instance, ConverterParameter = _timeDeltaSync };
            return grid;
        }

        /// <summary>
        /// Wired only to value-column cells by the style built in UpdateColumns, so the column is a
        /// TaggableDataGridTextColumn whose Index names the child.
        /// </summary>
        private void DataGridCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;
            var targetCol = cell.Column as TaggableDataGridTextColumn;
            var row = cell.DataContext as MTGridRow; // the row clicked, not the first of several selected
            if (row != null)
                SelectIndex(List.IndexOf(row), targetCol.Index);
        }

        /// <summary>
        /// Uses the first child's timestamps as the row timeline. Row i takes Values[i] from every
        /// child, or null where a child has fewer values. Row numbers start at 1. Each marker is
        /// emitted just before the first reading at or after its time. Markers later than the last
        /// reading get no row.
        /// </summary>
        private ObservableCollection<MTGridRow> PopulateFromSameTimeBase()
        {
            ObservableCollection<MTGridRow> toReturn = new ObservableCollection<MTGridRow>();
            if (Children.Count == 0)
                return toReturn;

            int i = 0;
            List<TimeMarker> markers = TimeMarkerCollections.SelectMany(a => a.Markers).OrderBy(a => a.Time).ToList();

            TimeMarker marker = null;
            foreach (DateTime point in Children[0].Time)
            {
                while ((marker = markers.ListFirstOrDefault()) != null && marker.Time.ToUniversalTime() <= point.ToUniversalTime())
                {
                    toReturn.Add(new MTGridMarkerRow(marker));
                    markers.RemoveAt(0);
                }

                // Alarms for this row are looked up at the same index in every child.
                ViewStateAlarmLocation[] locArray = Children.Select(a => new ViewStateAlarmLocation(a, i)).ToArray();
                toReturn.Add(new MTDataGridRow(i + 1, point, Children.Select(a => i < a.Values.Count ? a.Values[i] : null).ToArray(), new ReportAlarmAggregator(locArray, point))); // a channel told of a new reading after another one fills its cell then
                i++;
            }

            return toReturn;
        }

        /// <summary>
        /// Merges the children's timelines in time order. Each child keeps a cursor, each pass
        /// emits a row for the earliest UTC time among the cursors, and every child with a reading
        /// at exactly that time advances. Example: A at 10:00 and 10:02, B at 10:01 and 10:02,
        /// gives rows 10:00 (A only), 10:01 (B only) and 10:02 (A and B). Markers later than the
        /// last reading get no row.
        /// </summary>
        private ObservableCollection<MTGridRow> PopulateFromDifferentTimeBase()
        {
            int[] progressionArray = new int[Children.Count];
            int sn = 0;

            ObservableCollection<MTGridRow> toReturn = new ObservableCollection<MTGridRow>();
            List<TimeMarker> markers = TimeMarkerCollections.SelectMany(a => a.Markers).OrderBy(a => a.Time.ToUniversalTime()).ToList();

            TimeMarker marker = null;
            while (true)
            {
                List<ViewStateAlarmLocation> locList = new List<ViewStateAlarmLocation>();

                // First Step: figure out which dateTime needs to be added next
                DateTime minTime = DateTime.MaxValue;
                for (int i = 0; i < progressionArray.Length; i++)
                {
                    int index = progressionArray[i];
                    ViewStateBase state = Children[i];
                    // A child whose cursor has passed its last value takes no further part. The
                    // loop ends when every child is exhausted, or at once when there are no
                    // children.
                    if (index >= state.Values.Count) continue;
                    DateTime time = state.Time[index].ToUniversalTime();
                    if (minTime > time)
                        minTime = time;
                }
                if (minTime == DateTime.MaxValue)
                    break; //We have found a time that is the max so we know we are done

                // Second Step: create an array of only the necessary databoxes 
                // and increment each progresscount that was used
                DBox[] toAdd = new DBox[Children.Count];
                for (int i = 0; i < progressionArray.Length; i++)
                {
                    int index = progressionArray[i];
                    ViewStateBase state = Children[i];
                    if (index >= state.Values.Count)
                        continue; //Handle index out of range
                    // Times are compared in UTC. The stored row time is converted back to local.
                    if (state.Time[index].ToUniversalTime() == minTime)
                    {
                        toAdd[i] = state.Values[index];
                        locList.Add(new ViewStateAlarmLocation(state, index));
                        progressionArray[i]++;
                    }
                }

                // Third Step: add the new data and all previously gathered markers
                while ((marker = markers.ListFirstOrDefault()) != null && marker.Time.ToUniversalTime() <= minTime)
                {
                    toReturn.Add(new MTGridMarkerRow(marker));
                    markers.RemoveAt(0);
                }

                DateTime localizedMinTime = minTime.ToLocalTime();
                // Row numbers are pre-incremented, so they start at 1.
                toReturn.Add(new MTDataGridRow(++sn, localizedMinTime, toAdd, new ReportAlarmAggregator(locList, localizedMinTime)));
            }

            return toReturn;
        }

        /// <summary>
        /// Chooses the shared timeline only when every child is a DatasetViewState and the datasets
        /// pass AllElementsEqualC. Otherwise it falls back to the merge. Visibility and time delta
        /// are then recomputed for the new rows.
        /// </summary>
        private void Populate()
        {
            List.Clear();
            if (Children.All(a => a is DatasetViewState) && Children.Datasets.AllElementsEqualC())
                List = PopulateFromSameTimeBase();
            else
                List = PopulateFromDifferentTimeBase();

            UpdateVisibility();
            UpdateTimeDelta();
        }

        /// <summary>
        /// Does nothing when there are no rows. Start and end come from the first and last visible
        /// data rows. If none are visible, the first and last rows of any kind are used. The epoch
        /// is clamped into that span, and the smallest dataset reading rate becomes the minimum
        /// delta, or 1 when there are no datasets.
        /// </summary>
        private void UpdateTimeDelta()
        {
            if (List.Count > 0)
            {
                var shown = List.OfType<MTDataGridRow>().Where(a => a.Visibility == Visibility.Visible); // in time order, however the table is sorted
                MTDataGridRow beginTimeRow = shown.FirstOrDefault();
                MTDataGridRow endTimeRow = shown.LastOrDefault();


                DateTime newStartTime = beginTimeRow == null ? List.First().Time : beginTimeRow.Time;
                DateTime newEndTime = endTimeRow == null ? List.Last().Time : endTimeRow.Time;
                _timeDeltaSync.StartTime = newStartTime;
                _timeDeltaSync.EndTime = newEndTime;
                DateTime epoch = _timeDeltaSync.Epoch.ToUniversalTime();

                if (epoch < _timeDeltaSync.StartTime.ToUniversalTime())
                    _timeDeltaSync.Epoch = _timeDeltaSync.StartTime;

                if (epoch > _timeDeltaSync.EndTime.ToUniversalTime())
                    _timeDeltaSync.Epoch = _timeDeltaSync.EndTime;

                double[] array = Children.Datasets.Select(a => a.ReadingRate.Seconds).ToArray();
                if (array.Length != 0)
                    _timeDeltaSync.MinTimeDeltaSeconds = array.Min();
                else
                    _timeDeltaSync.MinTimeDeltaSeconds = 1;
            }
        }

        /// <summary>
        /// Walks back from the last row to the newest data row not later than the point. An equal
        /// time fills that row's cell for this child. An earlier time inserts a new row after it,
        /// numbered one above that row. A point earlier than every data row adds nothing.
        /// </summary>
        private void InsertPoint(DBox item, ViewStateBase view)
        {
            int viewIndex = Children.IndexOf(view);
            // The point's position in the view's values gives its timestamp through view.Time.
            int viewStateIndex = view.Values.IndexOf(item);

            for (int listIndex = List.Count - 1; listIndex >= 0; listIndex--)
            {
                MTDataGridRow currentRow = List[listIndex] as MTDataGridRow;
                if (currentRow != null)
                {
                    DateTime newTime = view.Time[viewStateIndex].ToUniversalTime();
                    DateTime currentTime = List[listIndex].Time.ToUniversalTime();
                    if (newTime == currentTime)
                    {
                        currentRow.Values[viewIndex] = item;
                        currentRow.PropChanged();
                        break;
                    }
                    if (newTime > currentTime)
                    {
                        DBox[] toInsert = new DBox[Children.Count];
                        toInsert[viewIndex] = item;
                        DateTime time = view.Time[viewStateIndex];
                        List.Insert(listIndex + 1, new MTDataGridRow(currentRow.RowNumber + 1,
                                time, toInsert,
                                new ReportAlarmAggregator(Children.Select(a => new ViewStateAlarmLocation(a, viewStateIndex)).ToArray(),
                                time)));
                        break;
                    }
                }
            }
            UpdateTimeDelta();
        }

        /// <summary>
        /// With the date range filter off, every row is visible. With it on, a row must lie within
        /// start and end inclusive in UTC and have CanBeVisible set. A data row must also hold a
        /// reading for at least one visible child. The grid's default collection view is refreshed
        /// afterwards.
        /// </summary>
        private void UpdateVisibility()
        {
            List<int> visibleIndices = new List<int>();
            for (int i = 0; i < Children.Count; i++)
                if (Children[i].Visible)
                    visibleIndices.Add(i);

            int index = 0;
            firstVisibleRow = -1;
            DateTime start = Children.DateRangeVM.StartDate.ToUniversalTime();
            DateTime end = Children.DateRangeVM.EndDate.ToUniversalTime();
            foreach (MTGridRow row in List)
            {
                bool visible = Children.DateRangeVM.Visible
                   ? (row.Time.ToUniversalTime() >= start
                   && row.Time.ToUniversalTime() <= end
                   && row.CanBeVisible
                   && (!(row is MTDataGridRow) || HasVisibleReadings(row as MTDataGridRow, visibleIndices)))
                   : true;

                row.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
                if (visible && firstVisibleRow == -1)
                    firstVisibleRow = index;
                index++;
            }
            ICollectionView view = CollectionViewSource.GetDefaultView(Grid.ItemsSource);
            if (view != null)
                view.Refresh();
        }

        /// <summary>
        /// Returns false when no child is visible.
        /// </summary>
        private bool HasVisibleReadings(MTDataGridRow row, IEnumerable<int> visibleIndices)
        {
            foreach (int index in visibleIndices)
                if (row.Values[index] != null)
                    return true;
            return false;
        }
        #endregion

        #region events
        /// <summary>
        /// New points are patched into an existing table row by row. Any other change, including
        /// removals, triggers a full rebuild.
        /// </summary>
        private void state_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            ViewStateBase state = sender as ViewStateBase;
            if (e.PointsAdded && List.OfType<MTDataGridRow>().Any()) // the first points fill an empty grid
            {
                foreach (DBox point in e.AddedPoints)
                    InsertPoint(point, state);
                UpdateVisibility();
            }
            else
            {
                Populate();
            }
        }

        #endregion
        /// <summary>
        /// Returns the List position of the data row whose time equals the view's reading at that
        /// index, or -1 when none matches. An index outside the view's times returns 0.
        /// </summary>
        private int IndexViewToAbsolute(int index, ViewStateBase view)
        {
            if (index < 0 || index > view.Time.Count - 1)
                return 0;
            DateTime requiredTime = view.Time[index];
            return List.IndexOf(List.OfType<MTDataGridRow>().FirstOrDefault(a => a.Time == requiredTime)); // not a marker row at that time
        }

        /// <summary>
        /// index is a List position and valueOffset is a child position. Marker rows are ignored.
        /// The child's first reading with the same time as the row becomes its SelectedIndex. If no
        /// reading matches, nothing changes.
        /// </summary>
        public void SelectIndex(int index, int valueOffset)
        {
            MTDataGridRow item = List[index] as MTDataGridRow;
            if (item == null)
                return;
            ViewStateBase state = Children[valueOffset];
            for (int i = 0; i < state.Values.Count; i++)
            {
                if (state.Time[i] == List[index].Time)
                {
                    Children[valueOffset].SelectedIndex = i;
                    break;
                }
            }
        }

        #region ISerializable Members

        /// <summary>
        /// Value-column widths and locations go into arrays sized by Children.Count and are read
        /// back by OnDeserialized. Fixed-column settings are written from their properties. The
        /// report is marked unmodified after writing.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            int[] dataColWidths = new int[Children.Count];
            int[] dataColLocations = new int[Children.Count];

            if (!Grid.IsLoaded)
            {
                // A grid that was never loaded has no laid-out widths. It is measured, and each
                // column is shrunk to 0, laid out, then set to one star, so DisplayValue holds a
                // real width before it is read.
                Grid.Measure(new Size(Double.PositiveInfinity, 1500));
                for (int i = 0; i < DisplayIndices.Count; i++)
                {
                    DisplayIndices[i].Width = 0;
                    Grid.UpdateLayout();
                    DisplayIndices[i].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }
            }
            for (int i = 0; i < DisplayIndices.Count; i++)
            {
                // The cast to int truncates, so a width of 123.7 is stored as 123.
                dataColWidths[i] = (int)DisplayIndices[i].Width.DisplayValue;
                dataColLocations[i] = DisplayIndices[i].DisplayIndex;
            }

            info.AddValue(DATA_COLUMN_WIDTHS, dataColWidths);
            info.AddValue(DATA_COLUMN_LOCATIONS, dataColLocations);
            info.AddValue(COLUMN_WIDTH_NUMBER, ColWidthNumber);
            info.AddValue(COLUMN_WIDTH_DATE, ColWidthDate);
            info.AddValue(COLUMN_WIDTH_TIME, ColWidthTime);
            info.AddValue(COLUMN_WIDTH_TIMEZONE, ColWidthTimeZone);
            info.AddValue(COLUMN_WIDTH_DELTA, ColWidthDelta);
            info.AddValue(COLUMN_WIDTH_ALARMS, ColWidthAlarms);
            info.AddValue(COLUMN_VISIBILE_NUMBER, ColVisibleNumber);
            info.AddValue(COLUMN_VISIBILE_DATE, ColVisibleDate);
            info.AddValue(COLUMN_VISIBILE_TIME, ColVisibleTime);
            info.AddValue(COLUMN_VISIBILE_TIMEZONE, ColVisibleTimeZone);
            info.AddValue(COLUMN_VISIBILE_DELTA, ColVisibleDelta);
            info.AddValue(COLUMN_VISIBLE_ALARMS, ColVisibleAlarms);
            info.AddValue(COLUMN_LOCATION_NUMBER, ColLocationNumber);
            info.AddValue(COLUMN_LOCATION_DATE, ColLocationDate);
            info.AddValue(COLUMN_LOCATION_TIME, ColLocationTime);
            info.AddValue(COLUMN_LOCATION_TIMEZONE, ColLocationTimeZone);
            info.AddValue(COLUMN_LOCATION_DELTA, ColLocationDelta);
            info.AddValue(COLUMN_LOCATION_ALARMS, ColLocationAlarms);

            Modified = false;
        }

        #endregion

    }
    #endregion
}
