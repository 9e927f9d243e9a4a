/*
 * When its data context becomes a time marker collection that has markers, the control makes
 * itself visible. It then fills its grid with one summary row per marker, in time order. Each row
 * holds the label, the local time formatted with the parent report's date format, and the time
 * since the previous marker. Any other data context collapses the control. TimeMarkerSummary is
 * the read-only row type given to the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MTControls.Helpers;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for TimeMarkerGrid.xaml
    /// </summary>
    public partial class TimeMarkerGrid : UserControl
    {
        public TimeMarkerGrid()
        {
            InitializeComponent();
        }

        #region Private Methods

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TimeMarkerCollection markerCollection = DataContext as TimeMarkerCollection;
            if (markerCollection != null && markerCollection.Markers.Count > 0)
            {
                Visibility = Visibility.Visible;
                // The report comes from the nearest ItemsControl ancestor's data context. If there
                // is none, or it is not a report, the control stays visible but the grid is left
                // unchanged.
                ItemsControl rootContainer = Helpers.FindParent<ItemsControl>(this);
                if (rootContainer == null)
                {
                    return;
                }
                MTReport parentReport = rootContainer.DataContext as MTReport;
                if (parentReport == null)
                {
                    return;
                }

                List<TimeMarkerSummary> dataGridList = new List<TimeMarkerSummary>();
                string dispTimeFormatPrecCtrl = parentReport.Children.DateFormat;
                TimeMarker lastMarker = null;
                // Rows are sorted by UTC time so that the elapsed values are never negative.
                foreach (TimeMarker marker in markerCollection.Markers.OrderBy(a => a.Time.ToUniversalTime()))
                {
                    string timeLabel = marker.Label;
                    DateTime utcTime = marker.Time.ToUniversalTime();
                    TimeSpan ts;
                    if (lastMarker != null)
                    {
                        // For example, markers at 10:00:00 and 10:02:30 give elapsed values of 0
                        // and 2:30.
                        ts = utcTime - lastMarker.Time.ToUniversalTime();
                    }
                    else
                    {
                        ts = TimeSpan.Zero;
                    }
                    // The time is stored in local time and formatted only when the Time property
                    // is read.
                    dataGridList.Add(new TimeMarkerSummary(timeLabel, utcTime.ToLocalTime(), dispTimeFormatPrecCtrl, ts));
                    lastMarker = marker;
                }
                grid.ItemsSource = dataGridList;
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }
        }

        #endregion // Private Methods
    }

    /// <summary>
    /// Summary class for time marker lines.
    /// </summary>
    public sealed class TimeMarkerSummary
    {
        private string _label;
        private DateTime _time;
        private TimeSpan _elapsed;
        private string _timeFormat;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TimeMarkerSummary(string label, DateTime time, string timeFormat, TimeSpan elapsed)
        {
            _label = label;
            _time = time;
            _timeFormat = timeFormat;
            _elapsed = elapsed;
        }
        public string Label
        {
            get
            {
                return _label;
            }
        }
        public string Time
        {
            get
            {
                // Formats the stored local time with the report's format string on each read.
                return _time.ToString(_timeFormat);
            }
        }
        public string TimeFormat
        {
            get
            {
                return _timeFormat;
            }
        }
        public TimeSpan Elapsed
        {
            get
            {
                return _elapsed;
            }
        }
    }
}
