/*
 * Keeps report-wide totals for the summary list: it subscribes to each added summary's
 * PropertyChanged and unsubscribes and disposes each removed one. On every collection change or
 * summary property change it recounts the visible summaries. It also sets StartTime to the
 * earliest and EndTime to the latest time across them, using DateTime.MinValue when there is
 * nothing to show.
 */
using System;
using System.Linq;
using MTCommon;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Manages all of the summaries in the summary report. Also aggregates the statistics for all summaries in the report.
    /// </summary>
    public class DatasetSummaryCollection : ObservableCollection<DatasetSummaryVM>
    {
        private int _visibleCount;
        private DateTime _startTime;
        private DateTime _endTime;

        /// <summary>
        /// Number of visible summaries in this document
        /// </summary>
        public int VisibleCount
        {
            get { return _visibleCount; }
            private set
            {
                if (Object.Equals(_visibleCount, value)) return;
                _visibleCount = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(VisibleCount)));
            }
        }

        /// <summary>
        /// The start time of the earliest dataset in the document
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            private set
            {
                if (Object.Equals(_startTime, value)) return;
                _startTime = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(StartTime)));
            }
        }

        /// <summary>
        /// The end time of the latest dataset in the document
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            private set
            {
                if (_endTime.Equals(value)) return;
                _endTime = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(EndTime)));
            }
        }

        /// <summary>
        /// Raises change notices without changing the values so bindings format the times again,
        /// then asks every summary to do the same.
        /// </summary>
        internal void RefreshLocalization()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(StartTime)));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(EndTime)));

            // Iterating a copy keeps the loop valid even if the collection changes while a summary
            // refreshes.
            foreach (var collider in this.ToArray())
                collider.RefreshLocalization();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if (e.NewItems != null)
                foreach (var summaryVm in e.NewItems)
                {
                    (summaryVm as DatasetSummaryVM).PropertyChanged += SummaryChanged;
                }

            // Removed summaries are disposed here, so this collection owns them and a removed
            // summary should not be added back.
            if (e.OldItems != null)
                foreach (DatasetSummaryVM dsTimeVm in e.OldItems)
                {
                    dsTimeVm.PropertyChanged -= SummaryChanged;
                    dsTimeVm.Dispose();
                }

            UpdateProperties();
        }

        /// <summary>
        /// Any property of any summary, including its own times or visibility, triggers a full
        /// recount of the totals.
        /// </summary>
        private void SummaryChanged(object sender, EventArgs e)
        {
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // A deferred query, so Count, Any and the time filters below each re-scan the current
            // items.
            var visible = this.Where(a => a.Visibility == Visibility.Visible);
            VisibleCount = visible.Count();
            if (visible.Any())
            {
                var timeVms = visible.Where(a => a.StartTime is DateTime);
                var dsTimeVms = visible.Where(a => a.EndTime is DateTime);
                // Only summaries whose StartTime actually holds a DateTime are considered; times
                // are compared in UTC so mixed local and UTC values order correctly, then returned
                // as local time.
                StartTime = timeVms.Any() ? timeVms.Min(a => ((DateTime)a.StartTime).ToUniversalTime()).ToLocalTime() : DateTime.MinValue;
                EndTime = dsTimeVms.Any() ? dsTimeVms.Max(a => ((DateTime)a.EndTime).ToUniversalTime()).ToLocalTime() : DateTime.MinValue;
            }
            else
            {
                // MinValue acts as the "no time" value when no summary is visible.
                StartTime = DateTime.MinValue;
                EndTime = DateTime.MinValue;
            }
        }
    }
}
