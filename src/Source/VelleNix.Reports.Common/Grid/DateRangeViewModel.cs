/*
 * Keeps a start/end date range and a visibility flag in step with a DataViewChildrenCollection in
 * both directions. The setters push each change into the collection, and an observer pulls
 * collection changes back through UpdateTimes. StartTicks and EndTicks expose the same bounds as
 * UTC tick counts. The ZoomSliceToExtents command fits the range to the visible datasets' first
 * and last samples. Serialization hooks record each bound's local UTC offset before saving and
 * reapply it after loading.
 */
using VelleNix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Input;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using MTCommon;
using MTControls.Helpers;

namespace LORRIRIA.Reports.Grid
{
    [Serializable]
    public class DateRangeViewModel : NotifyPropertyChangedBase, IDisposable
    {
        [NonSerialized]
        private readonly DataViewChildrenCollection _children;
        [NonSerialized]
        private PropertyObserver<DataViewChildrenCollection> _observer;
        [NonSerialized]
        private ICommand _ZoomSliceToExtents;
        /// <summary>
        /// Local UTC offsets of the start and end dates, captured when serializing and applied
        /// again after deserializing.
        /// </summary>
        private TimeSpan? _dateOffset;
        private TimeSpan? _endDateOffset;
        private bool _Visible;

        private DateTime _StartDate;
        private DateTime _EndDate;
        /// <summary>
        /// UTC tick counts of _EndDate and _StartDate, recomputed by the date setters.
        /// </summary>
        private double _EndTicks;
        private double _StartTicks;



        public DateRangeViewModel(DataViewChildrenCollection children)
        {
            _children = children;

            // Any collection change to start, end or visibility re-reads all three values through
            // UpdateTimes.
            _observer = new PropertyObserver<DataViewChildrenCollection>(children)
                .RegisterHandler(x => x.StartTime, nullObj => UpdateTimes())
                .RegisterHandler(x => x.EndTime, nullObj => UpdateTimes())
                .RegisterHandler(x => x.TimeVisibility, nullObj => UpdateTimes());
            ZoomSliceToExtents = new RelayCommand(ZoomToExtents, val => Visible);
            UpdateTimes();
        }

        /// <summary>
        /// No observer is created here, so later collection changes never reach this instance and
        /// Dispose has nothing to release.
        /// </summary>
        public DateRangeViewModel(DataViewChildrenCollection children, DateTime start, DateTime end, bool isVisible)
        {
            _children = children;
            ZoomSliceToExtents = new RelayCommand(ZoomToExtents, val => Visible);
            _StartDate = start;
            _EndDate = end;
            _Visible = isVisible;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (_dateOffset != null)
            {
                // Ticks are rebuilt from the adjusted date so both forms of each bound agree after
                // loading.
                _StartDate = _StartDate.ToActualLocalTime((TimeSpan) _dateOffset);
                _StartTicks = _StartDate.ToUniversalTime().Ticks;
            }
            if (_endDateOffset != null)
            {
                _EndDate = _EndDate.ToActualLocalTime((TimeSpan)_endDateOffset);
                _EndTicks = _EndDate.ToUniversalTime().Ticks;
            }
        }


        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // An unset bound is filled by zooming first, though the zoom changes nothing if no
            // visible dataset has samples.
            if (StartDate == default(DateTime) || EndDate == default(DateTime))
            {
                ZoomSliceToExtents.Execute(null);
            }

            // With an empty collection the offsets keep whatever values they held before.
            if (_children.Any())
            {
                _dateOffset = new DateTimeOffset(_StartDate).Offset;
                _endDateOffset = new DateTimeOffset(_EndDate).Offset;
            }
        }

        private void ZoomToExtents(object nullObj)
        {
            // Only datasets that are visible and have at least one time sample count.
            var datasets = _children?.Where(a =>
            {
                if (a.Time.Count > 0)
                    return a.Visible;

                return false;

            });

            if (datasets != null && datasets.Any())
            {
                // For example, samples from 10:00 to 11:00 and from 10:30 to 12:00 UTC give a
                // range of 10:00 to 12:00.
                var start = datasets.Min(a => a.Time.First().ToUniversalTime());
                var end = datasets.Max(a => a.Time.Last().ToUniversalTime());

                Zoom(start, end, datasets);
            }
        }

        public void Zoom(DateTime startTimeUtc, DateTime endTimeUtc, IEnumerable<ViewStateBase> children)
        {
            var deviceAdders = new List<Dataset>();

            deviceAdders.AddRange(children.OfType<DatasetViewState>().Select(a => a.Dataset));
            // Math channels contribute their underlying datasets, deduplicated, so each device's
            // rate is considered once.
            deviceAdders.AddRange(children.OfType<ViewStateMathChannel>().SelectMany(a => a.Datasets).Where(a => a != null).Distinct()); // a math channel's unused slot has none
            if (deviceAdders.ListAny())
            {
                // The smallest reading rate is multiplied by 10,000,000 ticks per second, so a
                // rate of 5 gives 50,000,000 ticks.
                var rate = (long) (deviceAdders.Distinct().Min(a => a.Device.ReadingRate.Seconds) * 10000000);
                // If rounding would move the start later than requested, the start steps back one
                // reading interval so the first sample stays inside; the end is widened the same
                // way.
                if (_children.RoundDate(startTimeUtc) > startTimeUtc)
                {
                    startTimeUtc = startTimeUtc.AddTicks(-rate);
                }
                if (_children.RoundDate(endTimeUtc) < endTimeUtc)
                {
                    endTimeUtc = endTimeUtc.AddTicks(rate);
                }
            }

            var start = startTimeUtc.ToLocalTime();
            var end = endTimeUtc.ToLocalTime();

            // The setters convert nothing further; they store local times and write them into the
            // collection.
            StartDate = start;
            EndDate = end;
            StartDate = start;
            EndDate   = end;

        }

        public void UpdateTimes()
        {
            StartDate = _children.StartTime;
            EndDate = _children.EndTime;
            Visible = _children.TimeVisibility;
        }

        public ICommand ZoomSliceToExtents
        {
            get { return _ZoomSliceToExtents; }
            private set { _ZoomSliceToExtents = value; }
        }

        public bool Visible
        {
            get { return _Visible; }
            set
            {
                if (value == _Visible)
                {
                    return;
                }
                _Visible = value;
                _children.TimeVisibility = _Visible;
                OnPropertyChanged("Visible");
            }
        }

        public DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                // The equality guard keeps the collection write-back and the observer from looping
                // and suppresses redundant notifications.
                if (value == _StartDate)
                {
                    return;
                }
                _StartDate = value;
                _StartTicks = _StartDate.ToUniversalTime().Ticks;
                _children.StartTime = _StartDate;
                OnPropertyChanged("StartDate");
                OnPropertyChanged("StartTicks");
            }
        }

        public DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                if (value == _EndDate)
                {
                    return;
                }
                _EndDate = value;
                _EndTicks = _EndDate.ToUniversalTime().Ticks;
                _children.EndTime = _EndDate;
                OnPropertyChanged("EndDate");
                OnPropertyChanged("EndTicks");
            }
        }

        public double EndTicks
        {
            get { return _EndTicks; }
            set
            {
                if (value == _EndTicks)
                {
                    return;
                }
                _EndTicks = value;
                // The double is truncated to a tick count whose DateTime kind is unspecified,
                // which ToLocalTime treats as UTC.
                EndDate = new DateTime((long)_EndTicks).ToLocalTime();
                OnPropertyChanged("EndTicks");
            }
        }

        public double StartTicks
        {
            get { return _StartTicks; }
            set
            {
                if (value == _StartTicks)
                {
                    return;
                }
                _StartTicks = value;
                StartDate = new DateTime((long)_StartTicks).ToLocalTime();
                OnPropertyChanged("StartTicks");
            }
        }

        public void Dispose()
        {
            // Clearing the observer after unregistering makes a second Dispose call do nothing.
            var props = _observer;
            if (props != null)
            {
                props.UnregisterHandler(x => x.StartTime);
                props.UnregisterHandler(x => x.EndTime);
                props.UnregisterHandler(x => x.TimeVisibility);
                _observer = null;
            }
        }
    }
}
