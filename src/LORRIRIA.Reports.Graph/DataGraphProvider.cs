using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts.Shapes;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using VelleNix;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid.Models;
using static VelleNix.Device;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Plots one view of a graph report as a line on the plotter of its vertical axis: x is the UTC time in
    /// ticks, y the value normalised by the graph's <see cref="GraphDatasetNormaliser"/>.
    /// </summary>
    [Serializable]
    public class DataGraphProvider : ModificationAndNotifyPropertyBase, ISerializable, IPointDataSource<Point>
    {
        private readonly LineGraph _line = new LineGraph();
        private readonly List<Annotation> _annotations = new List<Annotation>();
        private Dictionary<VSAnnotation, DGPAnnotation> _placements = new Dictionary<VSAnnotation, DGPAnnotation>(); // each bubble keeps its place when the bubbles are rebuilt
        private Plotter2D _annotationPlotter;
        private MTGraph _parentGraph;
        private ViewStateBase _view;
        private Plotter2D _plotter;
        private Color _lineColor = Colors.Black;
        private double _lineThickness = Properties.Settings.Default.LineThickness;

        public DataGraphProvider(MTGraph parent, ViewStateBase view)
        {
            _parentGraph = parent;
            View = view;
            Initialize();
        }

        protected DataGraphProvider(SerializationInfo info, StreamingContext context)
        {
            View = (context.Context as ISerializerDestination).FetchDSVS(info.GetInt64("View"));
            _lineColor = ColorHelper.FromRgba32(info.GetInt32("LineColor"));
            _lineThickness = info.GetDouble("LineThickness");
            if (View != null) // a channel since removed by a report sharing the channels: its line is left unused
                Initialize();
        }

        public event EventHandler DataChanged;

        /// <summary>
        /// Raised when the user picks a point of the line.
        /// </summary>
        public event EventHandler<GraphSelectionChangedEventArgs> GraphSelectionChanged;

        public MTGraph ParentGraph
        {
            get { return _parentGraph; }
            set { _parentGraph = value; }
        }

        public ViewStateBase View
        {
            get { return _view; }
            private set
            {
                if (_view != null)
                {
                    _view.PropertyChanged -= View_PropertyChanged;
                    _view.ViewPointsChanged -= View_ViewPointsChanged;
                    _view.Annotations.CollectionChanged -= Annotations_CollectionChanged;
                    if (_view is DatasetViewState state)
                    {
                        state.CoolingFlags.CollectionChanged -= WorkedOutAnnotations_CollectionChanged;
                        state.DatasetAnnotations.CollectionChanged -= WorkedOutAnnotations_CollectionChanged;
                    }
                }
                _view = value;
                if (_view != null)
                {
                    _view.PropertyChanged += View_PropertyChanged;
                    _view.ViewPointsChanged += View_ViewPointsChanged;
                    _view.Annotations.CollectionChanged += Annotations_CollectionChanged;
                    if (_view is DatasetViewState state)
                    {
                        state.CoolingFlags.CollectionChanged += WorkedOutAnnotations_CollectionChanged;
                        state.DatasetAnnotations.CollectionChanged += WorkedOutAnnotations_CollectionChanged;
                    }
                }
                OnPropertyChanged("View");
            }
        }

        public Dataset Dataset
        {
            get { return (_view as DatasetViewState)?.Dataset; }
        }

        /// <summary>
        /// The unit choices of the report the line belongs to.
        /// </summary>
        public ReportUnitViewModel UnitsView
        {
            get { return _parentGraph?.Children.UnitView; }
        }

        public bool Visible
        {
            get { return _view.Visible; }
            set { _view.Visible = value; }
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                if (_lineColor == value)
                    return;
                _lineColor = value;
                _line.Stroke = LineBrush;
                OnPropertyChanged("LineColor");
                OnPropertyChanged("LineBrush");
                OnPropertyChanged("LabelText");
                Modified = true;
                OnPropertyChanged("Modified"); // each change is announced, as an annotation's is
            }
        }

        public SolidColorBrush LineBrush
        {
            get { return new SolidColorBrush(_lineColor); }
        }

        public double LineThickness
        {
            get { return _lineThickness; }
            set
            {
                if (_lineThickness == value)
                    return;
                _lineThickness = value;
                _line.StrokeThickness = value;
                OnPropertyChanged("LineThickness");
                Modified = true;
                OnPropertyChanged("Modified");
            }
        }

        /// <summary>
        /// The plotter of the vertical axis the line is drawn on.
        /// </summary>
        public Plotter2D Plotter
        {
            get { return _plotter; }
            set
            {
                if (_plotter == value)
                    return;
                if (_plotter != null)
                    _plotter.Children.Remove(_line);
                _plotter = value;
                if (_plotter != null)
                    _plotter.Children.Add(_line);
                UpdateAnnotations();
                OnPropertyChanged("Plotter");
            }
        }

        /// <summary>
        /// The rectangle holding all the line's points.
        /// </summary>
        public DataRect ZoomBox
        {
            get
            {
                var points = this.Where(p => !double.IsNaN(p.Y)).ToList();
                if (points.Count == 0)
                    return new DataRect(DateTime.UtcNow.Ticks, 0, TimeSpan.TicksPerHour, 1);
                double xMin = points.Min(p => p.X), yMin = points.Min(p => p.Y);
                return new DataRect(xMin, yMin, Math.Max(points.Max(p => p.X) - xMin, TimeSpan.TicksPerSecond), Math.Max(points.Max(p => p.Y) - yMin, 0.01));
            }
        }

        /// <summary>
        /// The origin of the time axis the line is drawn against.
        /// </summary>
        public TimeAxisOrigin Channel
        {
            get { return TimeAxisOrigin.Instance; }
        }

        public int Count
        {
            get { return Math.Min(_view.Time.Count, _view.Values.Count); }
        }

        public Point this[int index]
        {
            get
            {
                double value = _view.Values[index].Value;
                if (index < _view.Status.Count && (_view.Status[index] & ReadingStatus.IsInvalid) != 0)
                    value = double.NaN;
                return new Point(_view.Time[index].ToUniversalTime().Ticks, Normalise(value));
            }
        }

        public double Normalise(double value)
        {
            var normaliser = _parentGraph?.Normaliser;
            return normaliser != null && normaliser.ContainsUnit(_view.Unit) ? normaliser[_view.Unit.Base].Normalise(value) : value;
        }

        public double Denormalise(double value)
        {
            var normaliser = _parentGraph?.Normaliser;
            return normaliser != null && normaliser.ContainsUnit(_view.Unit) ? normaliser[_view.Unit.Base].Denormalise(value) : value;
        }

        /// <summary>
        /// Takes the range of the line's unit again and redraws.
        /// </summary>
        public void UpdateGainOffset()
        {
            if (_parentGraph != null && _view.Unit != null)
                _parentGraph.Normaliser.Update(_view.Unit);
            Refresh();
        }

        /// <summary>
        /// Redraws the line and its annotations; the annotations follow the line themselves, and are made
        /// again only when the readings they stand on have changed in number.
        /// </summary>
        public void Refresh()
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
            if (_annotations.Count != _view.Annotations.Concat(WorkedOutAnnotations).Count(a => a.Key < Count))
                UpdateAnnotations();
        }

        /// <summary>
        /// Takes the line and its annotations off the chart.
        /// </summary>
        public void Detach()
        {
            Plotter = null;
            UpdateAnnotations();
        }

        /// <summary>
        /// The index of a reading within the line drawing it (one line draws all of a view).
        /// </summary>
        public int IndexAbsoluteToRelative(int index, out LineGraph graph)
        {
            graph = _line;
            return Math.Max(0, Math.Min(index, Count - 1));
        }

        public IEnumerator<Point> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("View", (context.Context as ISerializerDestination).StoreObject(_view));
            info.AddValue("LineColor", ColorHelper.ToRgba32(_lineColor));
            info.AddValue("LineThickness", _lineThickness);
        }

        public override string ToString()
        {
            return _view.Title;
        }

        /// <summary>
        /// A dataset line's cooling flags and its readings' own annotations, drawn beside the view's.
        /// </summary>
        private IEnumerable<KeyValuePair<int, VSAnnotation>> WorkedOutAnnotations
        {
            get
            {
                var state = _view as DatasetViewState;
                return state == null ? Enumerable.Empty<KeyValuePair<int, VSAnnotation>>() : state.CoolingFlags.Concat(state.DatasetAnnotations);
            }
        }

        private void Initialize()
        {
            _line.Stroke = LineBrush;
            _line.StrokeThickness = _lineThickness;
            _line.DataSource = this;
            _line.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
            _line.MouseLeftButtonDown += Line_MouseLeftButtonDown;
        }

        private void Line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_plotter == null || Count == 0)
                return;
            double x = _plotter.Transform.ScreenToData(e.GetPosition(_plotter.CentralGrid)).X;
            int index = Enumerable.Range(0, Count).OrderBy(i => Math.Abs(this[i].X - x)).First();
            _view.SelectedIndex = index;
            GraphSelectionChanged?.Invoke(this, new GraphSelectionChangedEventArgs(index));
        }

        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Visible":
                    _line.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
                    UpdateAnnotations();
                    OnPropertyChanged("Visible");
                    break;
                case "Unit":
                    UpdateGainOffset();
                    OnPropertyChanged("View");
                    break;
                case "Modified":
                    Modified = _view.Modified;
                    break;
                case "Datasets": // a math channel given its sources: its axis, hidden while it had none, is shown as for a line made visible
                    OnPropertyChanged("Visible");
                    break;
            }
        }

        private void View_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            UpdateGainOffset();
        }

        private void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateAnnotations();
            Modified = true;
            OnPropertyChanged("Modified"); // each change is announced: the flag is only cleared with its view's
        }

        private void WorkedOutAnnotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateAnnotations();
        }

        private void Annotation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified = true; // its text typed in the bubble changes the report too
            OnPropertyChanged("Modified");
        }

        private void UpdateAnnotations()
        {
            foreach (var annotation in _annotations)
                _annotationPlotter.Children.Remove(annotation);
            _annotations.Clear();
            _annotationPlotter = _plotter;
            if (_plotter == null || _parentGraph == null)
                return;
            var placements = new Dictionary<VSAnnotation, DGPAnnotation>();
            foreach (var entry in _view.Annotations.Where(a => a.Key < Count))
            {
                entry.Value.PropertyChanged -= Annotation_PropertyChanged;
                entry.Value.PropertyChanged += Annotation_PropertyChanged;
                AddAnnotation(entry, placements, _parentGraph.IsReadOnly || Security.Secure.IsTrialExpired);
            }
            foreach (var entry in WorkedOutAnnotations.Where(a => a.Key < Count))
                AddAnnotation(entry, placements, true); // worked out, not typed
            _placements = placements;
        }

        private void AddAnnotation(KeyValuePair<int, VSAnnotation> entry, Dictionary<VSAnnotation, DGPAnnotation> placements, bool isReadOnly)
        {
            DGPAnnotation placement;
            if (!_placements.TryGetValue(entry.Value, out placement))
                placement = new DGPAnnotation(entry.Value);
            placements[entry.Value] = placement;
            var annotation = new Annotation(new DGPAnnotationViewModel(this, placement, entry.Key, isReadOnly));
            _annotations.Add(annotation);
            _plotter.Children.Add(annotation);
        }
    }

    /// <summary>
    /// The origin of a graph's time axis, whose values are UTC ticks. Callers reach it as the line's
    /// first log time and add an axis value to it; the result is the local time the value stands for.
    /// </summary>
    public sealed class TimeAxisOrigin
    {
        public static readonly TimeAxisOrigin Instance = new TimeAxisOrigin();

        public TimeAxisOrigin FirstLog
        {
            get { return this; }
        }

        public TimeAxisOrigin Time
        {
            get { return this; }
        }

        public DateTime AddSeconds(double axisValue)
        {
            return new DateTime((long)axisValue, DateTimeKind.Utc).ToLocalTime();
        }
    }
}
