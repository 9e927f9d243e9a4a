// Stand-in for Microsoft Research DynamicDataDisplay: shapes drawn in data coordinates over the plotting area
// (line graphs, value lines, ranges, the axis grid).
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>
    /// A shape that fills the plotting area and draws its geometry, built in screen coordinates, again whenever the
    /// viewport changes.
    /// </summary>
    public abstract class ViewportShape : Shape, IPlotterElement
    {
        private Plotter2D _plotter;

        public Plotter Plotter { get { return _plotter; } }

        protected Viewport2D Viewport { get { return _plotter?.Viewport; } }

        public virtual void OnPlotterAttached(Plotter plotter)
        {
            _plotter = (Plotter2D)plotter;
            plotter.CentralGrid.Children.Add(this);
            _plotter.Viewport.PropertyChanged += OnViewportChanged;
        }

        public virtual void OnPlotterDetached(Plotter plotter)
        {
            _plotter.Viewport.PropertyChanged -= OnViewportChanged;
            plotter.CentralGrid.Children.Remove(this);
            _plotter = null;
        }

        protected Point ToScreen(double x, double y)
        {
            return _plotter.Transform.DataToScreen(new Point(x, y));
        }

        protected Point ToData(Point screenPoint)
        {
            return _plotter.Transform.ScreenToData(screenPoint);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (_plotter != null)
                drawingContext.DrawGeometry(Fill, new Pen(Stroke, StrokeThickness) { LineJoin = PenLineJoin.Round }, DefiningGeometry);
        }

        private void OnViewportChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
    }

    /// <summary>
    /// A line across the plotting area at a value, which the mouse can drag when allowed.
    /// </summary>
    public abstract class SimpleLine : ViewportShape
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(SimpleLine),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool CanDrag { get; set; }
        public bool IsDragging { get; private set; }
        private double _grip; // the line's value less the value under the mouse when it was taken, so a click does not move it

        /// <summary>
        /// The value of the line through the given data point.
        /// </summary>
        protected abstract double ValueAt(Point dataPoint);

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (CanDrag && Plotter != null)
                drawingContext.DrawGeometry(null, new Pen(Brushes.Transparent, 8), DefiningGeometry);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!CanDrag || Plotter == null)
                return;
            _grip = Value - ValueAt(ToData(e.GetPosition(this)));
            IsDragging = CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (IsDragging)
                Value = ValueAt(ToData(e.GetPosition(this))) + _grip;
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            IsDragging = false;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (!IsDragging)
                return;
            IsDragging = false;
            ReleaseMouseCapture();
            e.Handled = true;
        }
    }

    public sealed class HorizontalLine : SimpleLine
    {
        protected override Geometry DefiningGeometry
        {
            get
            {
                double y = ToScreen(0, Value).Y;
                return new LineGeometry(new Point(0, y), new Point(ActualWidth, y));
            }
        }

        protected override double ValueAt(Point dataPoint)
        {
            return dataPoint.Y;
        }
    }

    public sealed class VerticalLine : SimpleLine
    {
        protected override Geometry DefiningGeometry
        {
            get
            {
                double x = ToScreen(Value, 0).X;
                return new LineGeometry(new Point(x, 0), new Point(x, ActualHeight));
            }
        }

        protected override double ValueAt(Point dataPoint)
        {
            return dataPoint.X;
        }
    }

    /// <summary>
    /// A shaded band between two horizontal values over the full height, whose edges the mouse can drag.
    /// Bound to the StartTicks, EndTicks and Visible properties of its data context.
    /// </summary>
    public sealed class VerticalRange : ViewportShape
    {
        public static readonly DependencyProperty Value1Property = DependencyProperty.Register("Value1", typeof(double), typeof(VerticalRange),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty Value2Property = DependencyProperty.Register("Value2", typeof(double), typeof(VerticalRange),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        private const double EdgeWidth = 5;
        private DependencyProperty _draggedEdge;
        private double _grip;

        public VerticalRange(object dataContext)
        {
            DataContext = dataContext;
            Fill = new SolidColorBrush(Color.FromArgb(40, 70, 130, 180));
            Stroke = Brushes.SteelBlue;
            StrokeThickness = 1;
            CanDrag = true;
            SetBinding(Value1Property, new Binding("StartTicks") { Mode = BindingMode.TwoWay });
            SetBinding(Value2Property, new Binding("EndTicks") { Mode = BindingMode.TwoWay });
            SetBinding(VisibilityProperty, new Binding("Visible") { Converter = new BooleanToVisibilityConverter() });
        }

        public double Value1
        {
            get { return (double)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        public double Value2
        {
            get { return (double)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        public bool CanDrag { get; set; }

        protected override Geometry DefiningGeometry
        {
            get { return new RectangleGeometry(new Rect(new Point(ToScreen(Value1, 0).X, 0), new Point(ToScreen(Value2, 0).X, ActualHeight))); }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!CanDrag || Plotter == null)
                return;
            double x = e.GetPosition(this).X;
            if (Math.Abs(x - ToScreen(Value1, 0).X) < EdgeWidth)
                _draggedEdge = Value1Property;
            else if (Math.Abs(x - ToScreen(Value2, 0).X) < EdgeWidth)
                _draggedEdge = Value2Property;
            else
                return;
            _grip = (double)GetValue(_draggedEdge) - ToData(e.GetPosition(this)).X;
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_draggedEdge != null)
                SetValue(_draggedEdge, ToData(e.GetPosition(this)).X + _grip);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            _draggedEdge = null;
        }

        /// <summary>Only the edges take the mouse: clicks inside the band reach the lines, annotations and value lines beneath.</summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            double x = hitTestParameters.HitPoint.X;
            bool edge = Math.Abs(x - ToScreen(Value1, 0).X) < EdgeWidth || Math.Abs(x - ToScreen(Value2, 0).X) < EdgeWidth;
            return CanDrag && Plotter != null && edge ? new PointHitTestResult(this, hitTestParameters.HitPoint) : null;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (_draggedEdge == null)
                return;
            _draggedEdge = null;
            ReleaseMouseCapture();
            e.Handled = true;
        }
    }

    /// <summary>
    /// Grid lines at the ticks of the plotter's horizontal axes and, when DrawVerticalTicks, of its default vertical axes.
    /// </summary>
    public sealed class AxisGrid : ViewportShape
    {
        private bool _drawVerticalTicks = true;

        public AxisGrid()
        {
            Stroke = Brushes.LightGray;
            StrokeThickness = 1;
            IsHitTestVisible = false;
        }

        public bool DrawVerticalTicks
        {
            get { return _drawVerticalTicks; }
            set
            {
                _drawVerticalTicks = value;
                InvalidateVisual();
            }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                var lines = new GeometryGroup();
                foreach (NumericAxis axis in Plotter.Children.OfType<NumericAxis>())
                {
                    if (axis.IsVertical && !(DrawVerticalTicks && axis.IsDefaultAxis))
                        continue;
                    foreach (double tick in axis.Ticks)
                    {
                        Point point = axis.IsVertical ? ToScreen(0, tick) : ToScreen(tick, 0);
                        lines.Children.Add(axis.IsVertical
                            ? new LineGeometry(new Point(0, point.Y), new Point(ActualWidth, point.Y))
                            : new LineGeometry(new Point(point.X, 0), new Point(point.X, ActualHeight)));
                    }
                }
                return lines;
            }
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// Draws the points of its data source as a polyline, broken where a coordinate is NaN.
    /// </summary>
    public class LineGraph : ViewportShape
    {
        private IPointDataSource<Point> _dataSource;
        private Rect _bounds = Rect.Empty;

        public IPointDataSource<Point> DataSource
        {
            get { return _dataSource; }
            set
            {
                if (_dataSource != null)
                    _dataSource.DataChanged -= OnDataChanged;
                _dataSource = value;
                if (_dataSource != null)
                    _dataSource.DataChanged += OnDataChanged;
                OnDataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The bounds of the data in data coordinates.
        /// </summary>
        internal Rect Bounds { get { return _bounds; } }

        protected override Geometry DefiningGeometry
        {
            get
            {
                var geometry = new StreamGeometry();
                if (_dataSource == null)
                    return geometry;
                using (StreamGeometryContext context = geometry.Open())
                {
                    bool inFigure = false;
                    // Every point of the source is drawn here. The library's LineGraph first
                    // passes its points through its Filters collection, which can drop points
                    // before they are drawn.
                    foreach (Point point in _dataSource)
                    {
                        if (double.IsNaN(point.X) || double.IsNaN(point.Y))
                        {
                            inFigure = false;
                            continue;
                        }
                        Point screenPoint = ToScreen(point.X, point.Y);
                        if (inFigure)
                            context.LineTo(screenPoint, true, true);
                        else
                            context.BeginFigure(screenPoint, false, false);
                        inFigure = true;
                    }
                }
                geometry.Freeze();
                return geometry;
            }
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => OnDataChanged(sender, e)));
                return;
            }
            _bounds = Rect.Empty;
            if (_dataSource != null)
            {
                foreach (Point point in _dataSource.Where(p => !double.IsNaN(p.X) && !double.IsNaN(p.Y)))
                    _bounds.Union(point);
            }
            InvalidateVisual();
            Viewport?.OnContentBoundsChanged();
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    /// <summary>
    /// Points to plot, which tell when they change.
    /// </summary>
    public interface IPointDataSource<T> : System.Collections.Generic.IReadOnlyList<T>
    {
        /// <summary>
        /// In this stub the source is a generic read-only list. The library's IPointDataSource is
        /// not generic, and it gives out its points through an enumerator it creates for a given
        /// context.
        /// </summary>
        event EventHandler DataChanged;
    }
}
