/*
 * Models labelled vertical time lines for a graph, and named groups of them, with custom binary
 * serialization for both. Each TimeMarker holds its own display settings and raises TimeChanged
 * plus a property notification when its instant changes. TimeMarkerCollection owns an observable
 * list of markers and pushes its group-level settings onto every marker, both when a setting
 * changes and when a marker is added. Per marker, only the label, time, label position and UTC
 * offset are written; the display settings travel with the collection and are reapplied to each
 * marker as OnDeserialized adds it back to the list.
 */
namespace LORRIRIA.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Windows.Media;
    using Microsoft.Research.DynamicDataDisplay;
    using Graph;

    /// <summary>
    /// A labeled vertical time line to be drawn on a graph.
    /// </summary>
    [Serializable]
    public class TimeMarker : MTCommon.NotifyPropertyChangedBase, ISerializable
    {
        public TimeMarker()
        {
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        public TimeMarker(SerializationInfo info, StreamingContext context)
        {
            // Entries are read by name in whatever order they appear, so a missing entry leaves
            // its default and an unknown one is ignored.
            DateTime time = default(DateTime);
            TimeSpan? offset = null;

            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var infoVals = enumerator.Current;
                string name = infoVals.Name;
                if (name == CHelper.A(-1120511572))
                    Label = info.GetString(infoVals.Name);
                else if (name == CHelper.A(-1120415741))
                    time = info.GetDateTime(infoVals.Name);
                else if (name == CHelper.A(-1120489998))
                    LabelPosition = (GraphLineLabelPosition)info.GetValue(infoVals.Name, typeof(GraphLineLabelPosition));
                else if (name == CHelper.A(-1120423799))
                    offset = (TimeSpan)info.GetValue(infoVals.Name, typeof(TimeSpan));
            }

            // The offset is read into a local and applied only after the loop, because the time
            // and offset entries may arrive in either order; with no offset entry the DateTime is
            // used as read.
            if (offset.HasValue)
                time = time.ToActualLocalTime(offset.Value);

            Time = time;
        }

        private string _label = string.Empty;
        public string Label
        {
            get { return _label; }
            set
            {
                if (string.Equals(_label, value))
                    return;

                _label = value;
                OnPropertyChanged(CHelper.A(-1120511572));
            }
        }

        private GraphLineLabelPosition _labelPosition;
        public GraphLineLabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set
            {
                if (_labelPosition.Equals(value))
                    return;

                _labelPosition = value;
                OnPropertyChanged(CHelper.A(-1120489998));
            }
        }

        private bool _isVisible = true;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible.Equals(value))
                    return;

                _isVisible = value;
                OnPropertyChanged(CHelper.A(-1120520800));
            }
        }

        private bool _allowDragging = true;
        public bool AllowDragging
        {
            get { return _allowDragging; }
            set
            {
                if (_allowDragging.Equals(value))
                    return;
                
                _allowDragging = value;
                OnPropertyChanged(CHelper.A(-1120422671));
            }
        }

        private double _thickness = 2;
        public double Thickness
        {
            get { return _thickness; }
            set
            {
                if (_thickness.Equals(value))
                    return;

                _thickness = value;
                OnPropertyChanged(CHelper.A(-1120483378));
            }
        }

        private SolidColorBrush _brush = Brushes.Black;
        public SolidColorBrush Brush
        {
            get { return _brush; }
            set
            {
                // Brushes are DependencyObjects, whose Equals compares references, so a new brush
                // of the same colour still counts as a change.
                if (_brush.Equals(value))
                    return;

                _brush = value;
                OnPropertyChanged(CHelper.A(-1120423437));
            }
        }

        private bool _displayLabel = true;
        public bool DisplayLabel
        {
            get { return _displayLabel; }
            set
            {
                if (_displayLabel.Equals(value))
                    return;

                _displayLabel = value;
                OnPropertyChanged(CHelper.A(-1120423293));
            }
        }

        private bool _displayTime = false;
        public bool DisplayTime
        {
            get { return _displayTime; }
            set
            {
                if (_displayTime.Equals(value))
                    return;

                _displayTime = value;
                OnPropertyChanged(CHelper.A(-1120422673));
            }
        }

        private DateTime _time;
        public DateTime Time
        {
            get { return _time; }
            set
            {
                // Compared in UTC, so assigning the same instant expressed in another DateTimeKind
                // is not a change and keeps the existing value and kind.
                if (_time.ToUniversalTime().Equals(value.ToUniversalTime()))
                    return;

                _time = value;
                // TimeChanged listeners run before PropertyChanged subscribers for the same
                // assignment.
                OnTimeChanged();
                OnPropertyChanged(CHelper.A(-1120415741));
            }
        }

        public event MarkerTimeChangedEventHandler TimeChanged;

        private void OnTimeChanged()
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a null invocation.
            MarkerTimeChangedEventHandler eventHandler = TimeChanged;
            if (eventHandler != null)
                eventHandler(this, new MarkerTimeChangedEventArgs(_time));
        }

        /// <summary>
        /// Forces the OnPropertyChanged event handler to be called on the property Time.
        /// Do not call this method unless you know what you are doing.
        /// </summary>
        public void RefreshTime()
        {
            // Raises the notification without changing the value, so bindings re-read Time;
            // TimeChanged is not raised.
            OnPropertyChanged(CHelper.A(-1120415741));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(CHelper.A(-1120511572), Label);
            info.AddValue(CHelper.A(-1120415741), Time);
            // When the position is Horizontal no entry is written, and on reading, the constructor
            // then leaves LabelPosition at its field default.
            if (LabelPosition != GraphLineLabelPosition.Horizontal)
                info.AddValue(CHelper.A(-1120489998), LabelPosition);

            // Stores the offset that DateTimeOffset derives from Time: zero for a UTC-kind value,
            // otherwise the local machine's offset at that instant. The deserialization
            // constructor passes it to ToActualLocalTime.
            info.AddValue(CHelper.A(-1120423799), new DateTimeOffset(Time).Offset);
        }

    }

    /// <summary>
    /// A group of markers that share one set of display settings; Name also serves as the sort key
    /// through CompareTo.
    /// </summary>
    [Serializable]
    public sealed class TimeMarkerCollection : MTCommon.NotifyPropertyChangedBase, IComparable, IDisposable, ISerializable
    {
        private readonly System.Collections.ObjectModel.ObservableCollection<TimeMarker> _markers =
            new System.Collections.ObjectModel.ObservableCollection<TimeMarker>();

        public TimeMarkerCollection()
        {
            // Subscribes to its own list so that every added marker takes on the group settings;
            // Dispose removes this handler.
            Markers.CollectionChanged += Markers_CollectionChanged;
        }

        /// <summary>
        /// Calling this() first installs the list handler, so markers added later in OnDeserialized
        /// receive the settings read here.
        /// </summary>
        public TimeMarkerCollection(SerializationInfo info, StreamingContext context)
            : this()
        {
            // The marker array is only parked in _tempMarkers here, because nested objects of a
            // serialized graph may not be fully populated while this constructor runs; they are
            // added to Markers in OnDeserialized. The brush is rebuilt from its 32-bit colour
            // value.
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var infoVals = enumerator.Current;
                string name = infoVals.Name;
                if (name == CHelper.A(-1120513789))
                    this.Name = info.GetString(infoVals.Name);
                else if (name == CHelper.A(-1120520800))
                    this.IsVisible = info.GetBoolean(infoVals.Name);
                else if (name == CHelper.A(-1120422671))
                    this.AllowDragging = info.GetBoolean(infoVals.Name);
                else if (name == CHelper.A(-1120483378))
                    this.Thickness = info.GetDouble(infoVals.Name);
                else if (name == CHelper.A(-1120423293))
                    this.DisplayLabel = info.GetBoolean(infoVals.Name);
                else if (name == CHelper.A(-1120422673))
                    this.DisplayTime = info.GetBoolean(infoVals.Name);
                else if (name == CHelper.A(-1120426716))
                    this._tempMarkers = (TimeMarker[])info.GetValue(infoVals.Name, typeof(TimeMarker[]));
                else if (name == CHelper.A(-1120437864))
                    this.Brush = new SolidColorBrush(ColorHelper.FromRgba32(info.GetInt32(infoVals.Name)));
            }
        }

        /// <summary>
        /// Starts with a localized default text until a name is set or deserialized.
        /// </summary>
        private string _name = LORRIRIA.Properties.LineManagementRes.TimeMarkerCollectionDefaultText;
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name.Equals(value))
                    return;

                _name = value;
                OnPropertyChanged(CHelper.A(-1120513789));
            }
        }

        private bool _isVisible = true;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible.Equals(value))
                    return;

                _isVisible = value;
                OnPropertyChanged(CHelper.A(-1120520800));

                // The new value is pushed to every marker only when the group value changes, so
                // assigning the group its current value does not resync markers that were edited
                // individually.
                foreach (var marker in _markers)
                    marker.IsVisible = _isVisible;
            }
        }

        private bool _allowDragging = true;
        public bool AllowDragging
        {
            get { return _allowDragging; }
            set
            {
                if (_allowDragging.Equals(value))
                    return;

                _allowDragging = value;
                OnPropertyChanged(CHelper.A(-1120422671));

                foreach (var marker in _markers)
                    marker.AllowDragging = _allowDragging;
            }
        }

        private double _thickness = 2;
        public double Thickness
        {
            get { return _thickness; }
            set
            {
                if (_thickness.Equals(value))
                    return;

                _thickness = value;
                OnPropertyChanged(CHelper.A(-1120483378));

                foreach (var marker in _markers)
                    marker.Thickness = _thickness;
            }
        }

        private SolidColorBrush _brush = Brushes.Black;
        public SolidColorBrush Brush
        {
            get { return _brush; }
            set
            {
                if (_brush.Equals(value))
                    return;

                _brush = value;
                OnPropertyChanged(CHelper.A(-1120423437));

                foreach (var marker in _markers)
                    marker.Brush = _brush;
            }
        }

        private bool _displayLabel = true;
        public bool DisplayLabel
        {
            get { return _displayLabel; }
            set
            {
                if (_displayLabel.Equals(value))
                    return;

                _displayLabel = value;
                OnPropertyChanged(CHelper.A(-1120423293));

                foreach (var marker in _markers)
                    marker.DisplayLabel = _displayLabel;
            }
        }

        private bool _displayTime = false;
        public bool DisplayTime
        {
            get { return _displayTime; }
            set
            {
                if (_displayTime.Equals(value))
                    return;

                _displayTime = value;
                OnPropertyChanged(CHelper.A(-1120422673));

                foreach (var marker in _markers)
                    marker.DisplayTime = _displayTime;
            }
        }

        /// <summary>
        /// Holds the deserialized markers between the constructor and OnDeserialized, and is
        /// cleared after that.
        /// </summary>
        private IEnumerable<TimeMarker> _tempMarkers;

        public System.Collections.ObjectModel.ObservableCollection<TimeMarker> Markers
        {
            get { return _markers; }
        }

        /// <summary>
        /// Only new items are handled: each added or replacing marker is overwritten with the group
        /// settings, removed markers keep theirs, and a Reset carries no NewItems.
        /// </summary>
        private void Markers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (TimeMarker marker in e.NewItems)
                {
                    marker.AllowDragging = AllowDragging;
                    marker.Brush = Brush;
                    marker.DisplayLabel = DisplayLabel;
                    marker.DisplayTime = DisplayTime;
                    marker.IsVisible = IsVisible;
                    marker.Thickness = Thickness;
                }
            }
        }

        public void RefreshTime()
        {
            foreach (var marker in Markers)
                marker.RefreshTime();
        }

        #region IComparable

        /// <summary>
        /// Any object that is not a TimeMarkerCollection, null included, sorts as -1; otherwise
        /// names are compared with string.CompareTo, which is culture-sensitive.
        /// </summary>
        public int CompareTo(object obj)
        {
            TimeMarkerCollection mobj = obj as TimeMarkerCollection;
            if (mobj == null)
                return -1;

            return this.Name.CompareTo(mobj.Name);
        }

        #endregion

        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // Adding through Markers raises CollectionChanged, which applies the group settings to
            // each restored marker.
            if (_tempMarkers != null)
            {
                foreach (TimeMarker marker in _tempMarkers)
                {
                    Markers.Add(marker);
                }
                _tempMarkers = null;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(CHelper.A(-1120513789), Name);
            info.AddValue(CHelper.A(-1120520800), IsVisible);
            info.AddValue(CHelper.A(-1120422671), AllowDragging);
            info.AddValue(CHelper.A(-1120483378), Thickness);
            // The brush is stored as a 32-bit colour value, so only its Color survives and not
            // other brush properties such as opacity.
            info.AddValue(CHelper.A(-1120437864), ColorHelper.ToRgba32(Brush.Color));
            info.AddValue(CHelper.A(-1120423293), DisplayLabel);
            info.AddValue(CHelper.A(-1120422673), DisplayTime);
            // Markers are written as an array copy of the list's current contents.
            info.AddValue(CHelper.A(-1120426716), Markers.ToArray());
        }

        #region IDisposable

        public void Dispose()
        {
            // After this, markers added to Markers no longer receive the group settings.
            Markers.CollectionChanged -= Markers_CollectionChanged;
        }

        #endregion
    }
}
