// Stand-in for Microsoft Research DynamicDataDisplay: the visible data rectangle of a plotter, its constraints and
// the transform between data and screen coordinates.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// A rectangle in data coordinates, its Y axis pointing up.
    /// </summary>
    public struct DataRect : IEquatable<DataRect>
    {
        public DataRect(double xMin, double yMin, double width, double height)
        {
            XMin = xMin;
            YMin = yMin;
            Width = width;
            Height = height;
        }

        public double XMin { get; set; }
        public double YMin { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double XMax { get { return XMin + Width; } }
        public double YMax { get { return YMin + Height; } }

        public Point Location
        {
            get { return new Point(XMin, YMin); }
            set
            {
                XMin = value.X;
                YMin = value.Y;
            }
        }

        public Rect ToRect()
        {
            return new Rect(XMin, YMin, Width, Height);
        }

        public static implicit operator DataRect(Rect rect)
        {
            return new DataRect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public bool Equals(DataRect other)
        {
            return XMin == other.XMin && YMin == other.YMin && Width == other.Width && Height == other.Height;
        }

        public override bool Equals(object obj)
        {
            return obj is DataRect other && Equals(other);
        }

        public override int GetHashCode()
        {
            return XMin.GetHashCode() ^ YMin.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
        }

        public static bool operator ==(DataRect a, DataRect b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(DataRect a, DataRect b)
        {
            return !a.Equals(b);
        }
    }

    public class ExtendedPropertyChangedEventArgs : EventArgs
    {
        public ExtendedPropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
        {
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public string PropertyName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    /// <summary>
    /// Maps data coordinates to the screen coordinates of the plotting area and back.
    /// </summary>
    public sealed class CoordinateTransform
    {
        private readonly DataRect _visible;
        private readonly Rect _output;

        internal CoordinateTransform(DataRect visible, Rect output)
        {
            _visible = visible;
            _output = output.Width > 0 && output.Height > 0 ? output : new Rect(0, 0, 1, 1);
        }

        public DataRect ViewportRect { get { return _visible; } }

        public Point DataToScreen(Point point)
        {
            return new Point(_output.Left + (point.X - _visible.XMin) / _visible.Width * _output.Width,
                _output.Bottom - (point.Y - _visible.YMin) / _visible.Height * _output.Height);
        }

        public Point ScreenToData(Point point)
        {
            return new Point(_visible.XMin + (point.X - _output.Left) / _output.Width * _visible.Width,
                _visible.YMin + (_output.Bottom - point.Y) / _output.Height * _visible.Height);
        }

        /// <summary>
        /// With no data transform in this stub, this returns the same point as ScreenToData. The
        /// library applies its data transform between viewport and data coordinates, so the two can
        /// differ there.
        /// </summary>
        public Point ScreenToViewport(Point point)
        {
            return ScreenToData(point);
        }
    }

    public static class CoordinateTransformExtensions
    {
        public static Point DataToScreen(this Point point, CoordinateTransform transform)
        {
            return transform.DataToScreen(point);
        }

        public static Point ScreenToData(this Point point, CoordinateTransform transform)
        {
            return transform.ScreenToData(point);
        }
    }

    /// <summary>
    /// The visible part of a plotter's data, kept within its constraints.
    /// PropertyChanged reports "Rect" whenever the visible rectangle or the plotting area changes.
    /// </summary>
    public sealed class Viewport2D : FrameworkElement
    {
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(DataRect), typeof(Viewport2D),
            new PropertyMetadata(new DataRect(0, 0, 1, 1), OnVisibleChanged, CoerceVisible));

        private Rect _output;
        private bool _fitting;

        internal Viewport2D(Plotter2D plotter)
        {
            Plotter = plotter;
            Constraints.CollectionChanged += (s, e) => CoerceValue(VisibleProperty);
        }

        public event EventHandler<ExtendedPropertyChangedEventArgs> PropertyChanged;
        public event EventHandler ContentBoundsChanged;

        public Plotter2D Plotter { get; }
        public ObservableCollection<ViewportConstraint> Constraints { get; } = new ObservableCollection<ViewportConstraint>();
        public bool IsFittedToView { get; private set; }

        public DataRect Visible
        {
            get { return (DataRect)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public CoordinateTransform Transform
        {
            get { return new CoordinateTransform(Visible, _output); }
        }

        /// <summary>
        /// The plotting area on screen.
        /// </summary>
        internal Rect Output
        {
            get { return _output; }
            set
            {
                if (_output == value)
                    return;
                _output = value;
                PropertyChanged?.Invoke(this, new ExtendedPropertyChangedEventArgs("Rect", null, null));
            }
        }

        /// <summary>
        /// The union of the bounds of the visible line graphs, also those of the dependent plotters.
        /// </summary>
        internal Rect ContentBounds
        {
            get
            {
                Rect bounds = Rect.Empty;
                foreach (IPlotterElement child in Plotter.Children)
                {
                    if (child is LineGraph graph && graph.Visibility == Visibility.Visible)
                        bounds.Union(graph.Bounds);
                    else if (child is DependentPlotter dependent && dependent.Visibility == Visibility.Visible)
                        bounds.Union(dependent.Viewport.ContentBounds);
                }
                return bounds;
            }
        }

        /// <summary>
        /// Shows all the content, and keeps doing so as the content changes until the visible rectangle is set.
        /// </summary>
        public void FitToView()
        {
            Rect bounds = ContentBounds;
            _fitting = true;
            try
            {
                if (!bounds.IsEmpty)
                {
                    var rect = new DataRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                    if (rect.Width == 0)
                        rect = new DataRect(rect.XMin - 0.5, rect.YMin, 1, rect.Height);
                    if (rect.Height == 0)
                        rect = new DataRect(rect.XMin, rect.YMin - 0.5, rect.Width, 1);
                    if (Plotter is DependentPlotter dependent && dependent.Plotter != null && dependent.ConjunctionMode == ViewportConjunctionMode.ScaleOnly)
                    {
                        DataRect parent = dependent.Plotter.Visible;
                        rect = new DataRect(parent.XMin, rect.YMin, parent.Width, rect.Height);
                    }
                    Visible = rect;
                }
                foreach (DependentPlotter dependent in Plotter.Children.OfType<DependentPlotter>().ToArray())
                    dependent.Viewport.FitToView();
            }
            finally
            {
                _fitting = false;
            }
            IsFittedToView = true;
        }

        internal void OnContentBoundsChanged()
        {
            ContentBoundsChanged?.Invoke(this, EventArgs.Empty);
            if (IsFittedToView)
                FitToView();
            (Plotter as DependentPlotter)?.Plotter?.Viewport.OnContentBoundsChanged();
        }

        /// <summary>
        /// Scales the visible rectangle by the factors around the given screen point.
        /// </summary>
        internal void Zoom(Point screenPoint, double factorX, double factorY)
        {
            Point center = Transform.ScreenToData(screenPoint);
            DataRect visible = Visible;
            Visible = new DataRect(center.X - (center.X - visible.XMin) * factorX, center.Y - (center.Y - visible.YMin) * factorY,
                visible.Width * factorX, visible.Height * factorY);
        }

        private static object CoerceVisible(DependencyObject d, object value)
        {
            var viewport = (Viewport2D)d;
            var rect = (DataRect)value;
            DataRect old = viewport.Visible;
            foreach (ViewportConstraint constraint in viewport.Constraints)
                rect = constraint.Apply(old, rect, viewport);
            return rect;
        }

        private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewport = (Viewport2D)d;
            if (!viewport._fitting)
                viewport.IsFittedToView = false;
            viewport.PropertyChanged?.Invoke(viewport, new ExtendedPropertyChangedEventArgs("Rect", e.OldValue, e.NewValue));
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.ViewportConstraints
{
    /// <summary>
    /// Corrects a newly requested visible rectangle.
    /// </summary>
    public abstract class ViewportConstraint
    {
        public abstract DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport);
    }
}
