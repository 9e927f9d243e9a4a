using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Specialized;
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Graph line that marks a particular time value
    /// </summary>
    public class TimeMarkerLine : GraphLine
    {
        private readonly TimeMarker _marker;
        private DateTime _time = DateTime.Now;
        private bool _displayTime;
        private bool _allowDragging = true;
        private double _secondsPrecision;
        private string _format = Helpers.GetDateTimeFormat(); // gets the date format

        #region Constructors / Destructors

        /// <summary>
        /// Constructs a new TimeMarkerLine
        /// </summary>
        public TimeMarkerLine(TimeMarker marker)
        {
            _marker = marker;
        }

        #endregion // Constructors / Destructors

        #region Properties

        /// <summary>
        /// Indicates that the line can be dragged
        /// </summary>
        protected override bool CanDrag
        {
            get { return true; }
        }

        protected override string DefaultDisplayLabel { get { return string.Empty; } }

        protected override Orientation Orientation { get { return Orientation.Vertical; } }

        /// <summary>
        /// A reference to the report marker that this graph object represents
        /// </summary>
        public TimeMarker Marker { get { return _marker; } }

        /// <summary>
        /// Gets the name of the line
        /// </summary>
        public override string Name { get { return LineManagementRes.TimeMarkerName; } }

        /// <summary>
        /// Gets the description of the line
        /// </summary>
        public override string Description { get { return LineManagementRes.TimeMarkerDesc; } }

        /// <summary>
        /// The time that this marker line is at
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set
            {
                // Rounding down first makes any two times within the same precision step compare
                // equal, so the early return below skips them. With precision 0, for example,
                // 10:15:42.7 and 10:15:42.2 both become 10:15:42.
                DateTime time = RoundToSecondsPrecision(value, RoundingMethod.Down);

                // The comparison is done in UTC so that a Local and a Utc DateTime for the same
                // instant count as equal.
                if (_time.ToUniversalTime().Equals(time.ToUniversalTime()))
                    return;

                _time = time;
                // If the marker raises "Time" back into marker_PropertyChanged, the value is
                // already rounded and equal, so the setter returns at the check above.
                _marker.Time = _time;
                OnPropertyChanged("Time");

                UpdateLabelText();
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        /// <summary>
        /// Determines if the time is displayed in the label
        /// </summary>
        public bool DisplayTime
        {
            get { return _displayTime; }
            set
            {
                if (_displayTime == value)
                    return;

                _displayTime = value;
                OnPropertyChanged("DisplayTime");

                UpdateLabelText();
                UpdateLabelPlacement();
            }
        }

        /// <summary>
        /// Determines if the user can drag this line horizontally on the chart
        /// </summary>
        public bool AllowDragging
        {
            get { return _allowDragging; }
            set
            {
                if (_allowDragging == value)
                    return;

                _allowDragging = value;

                // If the line is not null then update the line
                if (Line != null)
                    Line.CanDrag = _allowDragging;

                OnPropertyChanged("AllowDragging");
            }
        }

        /// <summary>
        /// The date format for how the label is to display the time property.
        /// </summary>
        public string Format
        {
            get { return _format; }
            set
            {
                if (value == null || value.Equals(_format))
                    return;

                _format = value;
                OnPropertyChanged("Format");

                UpdateLabelText();
                UpdateLabelPlacement();
            }
        }

        #endregion // Properties

        #region Private Methods

        /// <summary>
        /// Gets the full label text
        /// </summary>
        protected override string GetFullLabel()
        {
            if (DisplayTime)
                return string.Format(LORRIRIA.Properties.DataReportRes.LabelSingleLine, DisplayLabel, Time.ToString(Format)).Trim();

            return DisplayLabel;
        }

        protected override double GetNormalizedValue()
        {
            // The value is in UTC ticks. ProcessLineValue converts it back, so both sides must use
            // the same time basis.
            return _time.ToUniversalTime().Ticks;
        }

        private void RecalculatePrecision()
        {
            if (Report != null && Report.Children.Datasets.Any())
            {
                // The smallest reading rate across all datasets sets the precision. With no
                // datasets, the previous precision is kept; it starts at 0, which means whole
                // seconds.
                Double min = Report.Children.Datasets.Min(a => a.ReadingRate.Seconds);
                _secondsPrecision = MTReport.GetNumberofSigDigits(min);
            }
        }

        protected override void ProcessLineValue(double value)
        {
            // new DateTime(ticks) has Unspecified kind, which ToLocalTime treats as UTC. This
            // matches the UTC ticks from GetNormalizedValue.
            DateTime time = new DateTime(Convert.ToInt64(value)).ToLocalTime();
            // A dragged position snaps to the nearest step. The Time setter's own round-down then
            // leaves it unchanged.
            time = RoundToSecondsPrecision(time, RoundingMethod.Midpoint);
            Time = time;
        }

        /// <summary>
        /// Used to round to the number of significant digits.
        /// </summary>
        enum RoundingMethod { Up, Down, Midpoint }

        private DateTime RoundToSecondsPrecision(DateTime time, RoundingMethod roundingMethod)
        {
            // Since our significant digits may be smaller than one second, we need to take the number of ticks
            // that are equivalent to the number of significant digits. We do this by calculating out the precision of our sig digits, and multiply it by one whole second's
            // worth of ticks to get the number of ticks our significant digits is equivalent to.
            decimal multiplier = (decimal)Math.Pow(10, -_secondsPrecision) * TimeSpan.TicksPerSecond;
            // Ticks are taken in UTC so that the result can be rebuilt with DateTimeKind.Utc and
            // then converted to local time.
            decimal devider = time.ToUniversalTime().Ticks / multiplier;

            decimal val;
            switch (roundingMethod)
            {
                case RoundingMethod.Up:
                    val = Math.Ceiling(devider);
                    break;
                case RoundingMethod.Down:
                    val = Math.Floor(devider);
                    break;
                default:
                    // decimal Math.Round defaults to banker's rounding, so an exact half step goes
                    // to the even multiple.
                    val = Math.Round(devider);
                    break;
            }

            return new DateTime(Convert.ToInt64(val * multiplier), DateTimeKind.Utc).ToLocalTime();
        }

        /// <summary>
        /// Takes the marker's settings and follows the marker, the report's channels and the chart.
        /// </summary>
        protected override void ProcessReportAttached()
        {
            // Precision must be known before the marker's Time is replayed below, so that Time is
            // rounded with the report's precision.
            RecalculatePrecision();
            Format = Report.Children.DateFormat;
            // Each marker property is replayed once to copy its current state before subscribing.
            // Any new marker property must be added here and to marker_PropertyChanged.
            foreach (var name in new[] { "Label", "Thickness", "Time", "Brush", "IsVisible", "LabelPosition", "AllowDragging", "DisplayLabel", "DisplayTime" })
                marker_PropertyChanged(_marker, new PropertyChangedEventArgs(name));
            // These three subscriptions must stay mirrored in ProcessReportDetached.
            _marker.PropertyChanged += marker_PropertyChanged;
            Report.Children.CollectionChanged += Children_CollectionChanged;
            Report.Chart.GotFocus += Chart_GotFocus;
        }

        protected override void ProcessReportDetached()
        {
            _marker.PropertyChanged -= marker_PropertyChanged;
            Report.Children.CollectionChanged -= Children_CollectionChanged;
            Report.Chart.GotFocus -= Chart_GotFocus;
        }

        /// <summary>
        /// Refresh the marker with properties from the report
        /// </summary>
        public override void Refresh()
        {
            Format = Report.Children.DateFormat;
            base.Refresh();
        }

        #endregion // Private Methods

        #region Event Handlers

        private void Chart_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdateLabelPlacement();
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RecalculatePrecision();

            // The current Time is not rounded again to the new precision here. Only later sets use
            // it.
            Format = Report.Children.DateFormat;
        }

        private void marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Label": DisplayLabel = _marker.Label; break;
                case "Thickness": Thickness = _marker.Thickness; break;
                case "Time": Time = _marker.Time; break;
                case "Brush": LineBrush = _marker.Brush; break;
                case "IsVisible": IsUserVisible = _marker.IsVisible; break;
                case "LabelPosition": LabelPosition = _marker.LabelPosition; break;
                case "AllowDragging": AllowDragging = _marker.AllowDragging; break;
                case "DisplayLabel": IsLabelUserVisible = _marker.DisplayLabel; break;
                case "DisplayTime": DisplayTime = _marker.DisplayTime; break;
            }
        }

        #endregion // Event Handlers
    }
}
