/*
 * An observable collection of view states that also carries report-wide settings for its items:
 * header mode, selection, database key, a StartTime–EndTime window and a date display format. Each
 * collection change rebuilds the date format and rounding precision from the smallest
 * ReadingRate.Seconds among the distinct datasets. If either time bound is still default, the
 * change also zooms the range to the data extents. StartTime and EndTime are clamped against each
 * other and rounded in UTC to that precision.
 */
using VelleNix;
using LORRIRIA.Reports.DSViewStates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Specialized;
using LORRIRIA.Reports.Grid.Models;
using LORRIRIA.Reports.Grid;
using System.Collections;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class DataViewChildrenCollection : AddManyObservableCollection<ViewStateBase>, IHaveDatabaseKey
    {
        private ReportUnitViewModel _UnitView;
        /// <summary>
        /// Created lazily on first read and bound to this collection.
        /// </summary>
        public ReportUnitViewModel UnitView
        {
            get
            {
                if (_UnitView == null)
                {
                    _UnitView = new ReportUnitViewModel(this);
                }
                return _UnitView;
            }
        }

        private DateRangeViewModel _dateRangeViewModel;
        public DateRangeViewModel DateRangeVM
        {
            get
            {
                if (_dateRangeViewModel == null)
                { _dateRangeViewModel = new DateRangeViewModel(this); }
                return _dateRangeViewModel;
            }
        }

        private ViewStateHeaderMode _headerMode;
        public ViewStateHeaderMode HeaderMode
        {
            get { return _headerMode; }
            // Pushes the new mode to each item present at the time of the change, then notifies.
            set
            {
                if (_headerMode == value)
                    return;
                _headerMode = value;
                foreach (var viewState in this)
                    viewState.HeaderMode = _headerMode;
                OnPropertyChanged("HeaderMode");
            }
        }

        /// <summary>
        /// Filtered anew on each read, so the array is a snapshot of current IsSelected flags.
        /// </summary>
        public ViewStateBase[] SelectedItems { get { return this.Where(x => x.IsSelected).ToArray(); } }

        public ViewStateBase SelectedItem
        {
            get
            {
                return this.FirstOrDefault(x => x.IsSelected);
            }
        }

        private long dgk;
        public long DatabaseKey
        {
            get
            {
                return dgk;
            }

            set
            {
                dgk = value;
            }
        }

        private DateTime _EndTime;
        public DateTime EndTime
        {
            get { return _EndTime; }
            // A value before StartTime is clamped to it before rounding: with StartTime 10:00,
            // setting 09:00 stores 10:00. The equality test compares the unrounded value.
            set
            {
                if (value == _EndTime)
                    return;

                if (value < StartTime)
                    value = StartTime;

                _EndTime = RoundDate(value);
                OnPropertyChanged("EndTime");
            }
        }

        private DateTime _StartTime;
        public DateTime StartTime
        {
            get { return _StartTime; }
            // A start later than EndTime is pulled back to it. While EndTime is still default, any
            // later start collapses to that default, so EndTime needs a value first.
            set
            {
                if (value == _StartTime)
                    return;
                if (value > EndTime)
                    value = EndTime;
                _StartTime = RoundDate(value);
                OnPropertyChanged("StartTime");
            }
        }

        private bool _TimeVisibility;
        public bool TimeVisibility
        {
            get
            {
                return _TimeVisibility;
            }
            set
            {
                if (value == _TimeVisibility)
                    return;

                _TimeVisibility = value;

                if (_TimeVisibility)
                {
                    // Each item's first and last Time entries are taken as its earliest and latest
                    // samples.
                    var validEntries = this.Items.Where(x => x.Time.Count > 0 && x.Visible);


                    if (validEntries.Count() > 0)
                    {
                        DateTime Start = validEntries.Min(a => a.Time.First().ToUniversalTime());
                        DateTime End = validEntries.Max(a => a.Time.Last().ToUniversalTime());
                        DateTime CurrentStartTime = StartTime.ToUniversalTime();
                        DateTime CurrentEndTime = EndTime.ToUniversalTime();
                        if (CurrentStartTime >= Start)
                        {
                            Start = CurrentStartTime;
                        }
                        if (CurrentEndTime <= End)
                        {
                            End = CurrentEndTime;
                        }
                        // After narrowing, Start is the later and End the earlier of data and
                        // window bounds. Zoom runs only when the window reaches beyond the data: a
                        // window of 08:00–12:00 over data 09:00–11:00 zooms to 09:00–11:00.
                        if ((CurrentStartTime < Start) || (CurrentEndTime > End))
                        {
                            DateRangeVM.Zoom(Start, End, validEntries);
                        }
                    }
                }
                OnPropertyChanged("TimeVisibility");
            }
        }

        /// <summary>
        /// Not serialized; it stays null until UpdateDateTimeFormat next runs.
        /// </summary>
        [NonSerialized]
        string _dateFormat;
        public string DateFormat
        {
            get { return _dateFormat; }
            private set
            {
                if (value.Equals(_dateFormat))
                    return;

                _dateFormat = value;
                OnPropertyChanged("DateFormat");
            }
        }

        /// <summary>
        /// Distinct, so several channels of one dataset yield it once.
        /// </summary>
        public IEnumerable<Dataset> Datasets { get { return this.OfType<DatasetViewState>().Select(a => a.Dataset).Distinct(); } }

        /// <summary>
        /// Null items are skipped with no notices. CanAddItem returns true for any item, so the
        /// exception is not raised.
        /// </summary>
        protected override void OnAddingItem(ViewStateBase item)
        {
            if (item == null)
                return;
            if (!CanAddItem(item))
                throw new ArgumentException(Properties.ExceptionsRes.DatasetChannelCombinationExistsInReport);

            this.OnPropertyChanged("Datasets");
            this.OnPropertyChanged("SelectedItems");
            this.OnPropertyChanged("VisibleSeriesCount");
        }

        public Boolean CanAddItem(ViewStateBase item)
        {
            return true;
        }
        [NonSerialized]
        private int _millisecondRoundDigits;
        /// <summary>
        /// Keeps IsSelected in step with a selection list: added entries are set selected and
        /// removed ones cleared, touching only flags that differ.
        /// </summary>
        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ViewStateBase selected in e.NewItems)
                {
                    if (!selected.IsSelected)
                        selected.IsSelected = true;
                }
            }
            if (e.OldItems != null)
            {
                foreach (ViewStateBase selectedhasexpired in e.OldItems.Cast<ViewStateBase>().Where(selectedhasexpired => selectedhasexpired.IsSelected))
                    selectedhasexpired.IsSelected = false;
            }
            OnPropertyChanged("SelectedItem");
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            OnDatasetCollectionChanged();
        }

        protected override void OnCollectionChangedAM(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChangedAM(e);
            OnDatasetCollectionChanged();
        }

        private void OnDatasetCollectionChanged()
        {
            UpdateDateTimeFormat();

            // A default bound means no range has been set yet, so the view zooms to the data
            // extents.
            if (StartTime == default(DateTime) || EndTime == default(DateTime))
                DateRangeVM.ZoomSliceToExtents.Execute(null);
            OnPropertyChanged("Datasets");
        }

        public void UpdateDateTimeFormat()
        {
            if (Datasets.Count() > 0)
            {
                // The smallest ReadingRate.Seconds drives both the time-base format string and the
                // rounding digits.
                var secondsRate = Datasets.Min(a => a.Device.ReadingRate.Seconds);
                var timeBaseString = MTReport.GetTimeBaseString(secondsRate);
                _millisecondRoundDigits = MTReport.GetNumberofSigDigits(secondsRate);

                DateFormat = string.Format("{0} {1}", Helpers.GetShortDateFormat(), timeBaseString);
            }
        }
        /// <summary>
        /// Rounds only the fractional second, in UTC, and converts back to local when the input was
        /// not UTC, so Unspecified comes back as Local. With 3 digits, a fraction of 0.12345
        /// becomes 0.123 and its ticks replace the old fraction. A fraction of 0.9996 rounds to
        /// 1.000 and carries into the next second.
        /// </summary>
        internal DateTime RoundDate(DateTime time)
        {
            DateTime startTime = (time.Kind == DateTimeKind.Utc) ? time : time.ToUniversalTime();
            var seconds = startTime.Ticks % TimeSpan.TicksPerSecond / (double)TimeSpan.TicksPerSecond;//extract the seconds
            var roundedSeconds = Math.Round(seconds, _millisecondRoundDigits);
            var normalized = startTime.AddTicks(-(startTime.Ticks % TimeSpan.TicksPerSecond));
            normalized = normalized.AddTicks((long)(roundedSeconds * TimeSpan.TicksPerSecond));

            if (time.Kind != DateTimeKind.Utc)
                return normalized.ToLocalTime();

            return normalized;
        }
    }
}
