using System;
using System.ComponentModel;
using System.Windows;
using MTCommon;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// A row of a data grid report, at a time.
    /// </summary>
    public abstract class MTGridRow : NotifyPropertyChangedBase
    {
        private Visibility _visibility = Visibility.Visible;

        protected MTGridRow()
        {
        }

        protected MTGridRow(DateTime time)
        {
            Time = time;
        }

        public virtual DateTime Time { get; private set; }

        /// <summary>
        /// The time, which the date and time columns show in their own formats.
        /// </summary>
        public DateTime TimestampFormat
        {
            get { return Time; }
        }

        /// <summary>
        /// The row itself, as the value columns bind to it.
        /// </summary>
        public MTGridRow currentRow
        {
            get { return this; }
        }

        /// <summary>
        /// Whether the row may show at all (the date range decides the rest).
        /// </summary>
        public virtual bool CanBeVisible
        {
            get { return true; }
        }

        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility == value)
                    return;
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }
    }

    /// <summary>
    /// A row showing a time marker among the readings.
    /// </summary>
    public class MTGridMarkerRow : MTGridRow, IDisposable
    {
        public MTGridMarkerRow(TimeMarker marker)
        {
            Marker = marker;
            Marker.PropertyChanged += Marker_PropertyChanged;
        }

        public TimeMarker Marker { get; private set; }

        public override DateTime Time
        {
            get { return Marker.Time; }
        }

        public override bool CanBeVisible
        {
            get { return Marker.IsVisible; }
        }

        public void Dispose()
        {
            Marker.PropertyChanged -= Marker_PropertyChanged;
        }

        public override string ToString()
        {
            return Marker.Label;
        }

        private void Marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
            if (e.PropertyName == "Time")
                OnPropertyChanged("TimestampFormat");
        }
    }
}
