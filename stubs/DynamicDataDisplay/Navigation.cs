// Stand-in for Microsoft Research DynamicDataDisplay: mouse navigation (panning and zooming), the context menu of a
// chart, the mouse cursor lines and the zooming of single axes.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Research.DynamicDataDisplay.Navigation
{
    /// <summary>
    /// What dragging with the left mouse button does: pan (Cursor and its other names) or zoom to the dragged box,
    /// horizontally only or vertically only.
    /// </summary>
    public enum eMouseFunction
    {
        Cursor,
        None = Cursor,
        Default = Cursor,
        BoxZoom,
        ZoomWindow = BoxZoom,
        HorizontalZoom,
        ZoomX = HorizontalZoom,
        VerticalZoom,
        ZoomY = VerticalZoom
    }

    /// <summary>
    /// Pans or zooms the chart with the mouse over its plotting area; the wheel zooms around the mouse.
    /// </summary>
    public class MouseNavigation : Canvas, IPlotterElement, INotifyPropertyChanged
    {
        private const double WheelZoom = 1.2;
        private readonly Rectangle _zoomBox = new Rectangle { Stroke = Brushes.Gray, Fill = new SolidColorBrush(Color.FromArgb(40, 128, 128, 128)), Visibility = Visibility.Collapsed };
        private Plotter2D _plotter;
        private eMouseFunction _mouseFunction;
        private Point? _start;
        private DataRect _startVisible;

        public MouseNavigation()
        {
            Background = Brushes.Transparent;
            Children.Add(_zoomBox);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Plotter Plotter { get { return _plotter; } }

        public eMouseFunction MouseFunction
        {
            get { return _mouseFunction; }
            set
            {
                if (_mouseFunction == value)
                    return;
                _mouseFunction = value;
                Cursor = value == eMouseFunction.Cursor ? null : Cursors.Cross;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MouseFunction"));
            }
        }

        public void OnPlotterAttached(Plotter plotter)
        {
            _plotter = (Plotter2D)plotter;
            Grid area = plotter.CentralGrid;
            area.Children.Add(this);
            area.MouseLeftButtonDown += OnMouseDown;
            area.MouseMove += OnMouseMove;
            area.MouseLeftButtonUp += OnMouseUp;
            area.MouseWheel += OnMouseWheel;
            area.LostMouseCapture += OnLostMouseCapture;
        }

        public void OnPlotterDetached(Plotter plotter)
        {
            Grid area = plotter.CentralGrid;
            area.MouseLeftButtonDown -= OnMouseDown;
            area.MouseMove -= OnMouseMove;
            area.MouseLeftButtonUp -= OnMouseUp;
            area.MouseWheel -= OnMouseWheel;
            area.LostMouseCapture -= OnLostMouseCapture;
            area.Children.Remove(this);
            _plotter = null;
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            _start = e.GetPosition(this);
            _startVisible = _plotter.Visible;
            _plotter.Focus(); // keys typed after a click on the chart no longer go to the annotation last typed in
            _plotter.CentralGrid.CaptureMouse();
            e.Handled = true;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_start == null)
                return;
            Point point = e.GetPosition(this);
            if (_mouseFunction != eMouseFunction.Cursor)
            {
                Rect box = ZoomBox(point);
                SetLeft(_zoomBox, box.X);
                SetTop(_zoomBox, box.Y);
                _zoomBox.Width = box.Width;
                _zoomBox.Height = box.Height;
                _zoomBox.Visibility = Visibility.Visible;
                return;
            }
            var transform = new CoordinateTransform(_startVisible, _plotter.Viewport.Output);
            Point from = transform.ScreenToData(_start.Value), to = transform.ScreenToData(point);
            _plotter.Visible = new DataRect(_startVisible.XMin - (to.X - from.X), _startVisible.YMin - (to.Y - from.Y), _startVisible.Width, _startVisible.Height);
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_start == null)
                return;
            Rect box = ZoomBox(e.GetPosition(this));
            _start = null;
            _zoomBox.Visibility = Visibility.Collapsed;
            _plotter.CentralGrid.ReleaseMouseCapture();
            if (_mouseFunction == eMouseFunction.Cursor || box.Width < 4 || box.Height < 4)
                return;
            Point low = _plotter.Transform.ScreenToData(box.BottomLeft), high = _plotter.Transform.ScreenToData(box.TopRight);
            _plotter.Visible = new DataRect(low.X, low.Y, high.X - low.X, high.Y - low.Y);
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            _start = null; // a drag whose capture was taken (a dialog, another window) ends there
            _zoomBox.Visibility = Visibility.Collapsed;
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            double factor = e.Delta > 0 ? 1 / WheelZoom : WheelZoom;
            _plotter.Viewport.Zoom(e.GetPosition(_plotter.CentralGrid), factor, factor);
            e.Handled = true;
        }

        /// <summary>
        /// The box from the drag start to the point, over the full height or width when zooming on one axis.
        /// </summary>
        private Rect ZoomBox(Point point)
        {
            var box = new Rect(_start.Value, point);
            if (_mouseFunction == eMouseFunction.HorizontalZoom)
                box = new Rect(box.X, 0, box.Width, ActualHeight);
            else if (_mouseFunction == eMouseFunction.VerticalZoom)
                box = new Rect(0, box.Y, ActualWidth, box.Height);
            return box;
        }
    }

    /// <summary>
    /// The commands of a context menu, shown as its items.
    /// </summary>
    public sealed class ObjectCollection : ObservableCollection<object>
    {
        public void AddMany(params object[] items)
        {
            foreach (object item in items)
                Add(item);
        }
    }

    /// <summary>
    /// Gives an element (for the mouse navigation: its chart) a context menu with the items of the attached collection.
    /// </summary>
    public static class DefaultContextMenu
    {
        public static readonly DependencyProperty PlotterContextMenuProperty = DependencyProperty.RegisterAttached("PlotterContextMenu", typeof(ObjectCollection),
            typeof(DefaultContextMenu), new PropertyMetadata(null, OnPlotterContextMenuChanged));

        private static void OnPlotterContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)(d as MouseNavigation)?.Plotter ?? (FrameworkElement)d;
            if (element.ContextMenu == null)
                element.ContextMenu = new ContextMenu();
            element.ContextMenu.ItemsSource = (ObjectCollection)e.NewValue;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Navigation
{
    using Microsoft.Research.DynamicDataDisplay.Charts;

    /// <summary>
    /// Lines across the plotting area through the mouse, with the coordinates of the mouse as text.
    /// The vertical coordinate is read on the dependent plotter whose grid shows its vertical ticks, if any.
    /// </summary>
    public class CursorCoordinateGraph : Canvas, IPlotterElement
    {
        public static readonly DependencyProperty ForegroundProperty = TextElement.ForegroundProperty.AddOwner(typeof(CursorCoordinateGraph));

        private readonly Line _horizontalLine = new Line();
        private readonly Line _verticalLine = new Line();
        private readonly TextBlock _xText = new TextBlock();
        private readonly TextBlock _yText = new TextBlock();
        private Plotter2D _plotter;

        public CursorCoordinateGraph()
        {
            IsHitTestVisible = false;
            Visibility = Visibility.Hidden;
            Panel.SetZIndex(this, 1000);
            foreach (Line line in new[] { _horizontalLine, _verticalLine })
            {
                line.StrokeDashArray = new DoubleCollection { 3, 3 };
                line.SetBinding(Shape.StrokeProperty, new Binding("Foreground") { Source = this });
                Children.Add(line);
            }
            Children.Add(_xText);
            Children.Add(_yText);
        }

        public Plotter Plotter { get { return _plotter; } }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public Func<double, string> XTextMapping { get; set; }
        public Func<double, string> YTextMapping { get; set; }

        /// <summary>
        /// Format of the vertical coordinate's text, {0} being the text.
        /// </summary>
        public string CustomYFormat { get; set; }

        /// <summary>
        /// Hides the cursor until the mouse moves again.
        /// </summary>
        public void DeSelect()
        {
            Visibility = Visibility.Hidden;
        }

        public void OnPlotterAttached(Plotter plotter)
        {
            _plotter = (Plotter2D)plotter;
            plotter.CentralGrid.Children.Add(this);
            plotter.CentralGrid.MouseMove += OnMouseMove;
            plotter.CentralGrid.MouseLeave += OnMouseLeave;
        }

        public void OnPlotterDetached(Plotter plotter)
        {
            plotter.CentralGrid.MouseMove -= OnMouseMove;
            plotter.CentralGrid.MouseLeave -= OnMouseLeave;
            plotter.CentralGrid.Children.Remove(this);
            _plotter = null;
        }

        /// <summary>
        /// Places the lines and texts at the mouse.
        /// </summary>
        protected virtual void Show(Point screenPoint, Point dataPoint)
        {
            SetLines(screenPoint, 0, ActualWidth, 0, ActualHeight, true, true);
            _xText.Text = Map(XTextMapping, dataPoint.X);
            string y = Map(YTextMapping, dataPoint.Y);
            _yText.Text = string.IsNullOrEmpty(CustomYFormat) ? y : string.Format(CustomYFormat, y);
            SetLeft(_xText, screenPoint.X + 4);
            SetTop(_xText, ActualHeight - 18);
            SetLeft(_yText, 4);
            SetTop(_yText, screenPoint.Y - 18);
        }

        protected void SetLines(Point screenPoint, double horizontalFrom, double horizontalTo, double verticalFrom, double verticalTo, bool showHorizontal, bool showVertical)
        {
            _horizontalLine.X1 = horizontalFrom;
            _horizontalLine.X2 = horizontalTo;
            _horizontalLine.Y1 = _horizontalLine.Y2 = screenPoint.Y;
            _verticalLine.Y1 = verticalFrom;
            _verticalLine.Y2 = verticalTo;
            _verticalLine.X1 = _verticalLine.X2 = screenPoint.X;
            _horizontalLine.Visibility = showHorizontal ? Visibility.Visible : Visibility.Collapsed;
            _verticalLine.Visibility = showVertical ? Visibility.Visible : Visibility.Collapsed;
        }

        private static string Map(Func<double, string> mapping, double value)
        {
            try
            {
                return mapping != null ? mapping(value) : value.ToString("G6");
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            Point screenPoint = e.GetPosition(this);
            Plotter2D vertical = _plotter.Children.OfType<DependentPlotter>().FirstOrDefault(p => p.Visibility == Visibility.Visible && p.AxisGrid.DrawVerticalTicks) ?? _plotter;
            Show(screenPoint, new Point(_plotter.Transform.ScreenToData(screenPoint).X, vertical.Transform.ScreenToData(screenPoint).Y));
            Visibility = Visibility.Visible;
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            DeSelect();
        }
    }

    /// <summary>
    /// Lines from the mouse to the left and bottom axes.
    /// </summary>
    public class AxisCursorGraph : CursorCoordinateGraph
    {
        public bool ShowHorizontalLine { get; set; } = true;
        public bool ShowVerticalLine { get; set; } = true;

        protected override void Show(Point screenPoint, Point dataPoint)
        {
            SetLines(screenPoint, 0, screenPoint.X, screenPoint.Y, ActualHeight, ShowHorizontalLine, ShowVerticalLine);
        }
    }

    /// <summary>
    /// Zooms the plotter along one axis with the mouse wheel over its axis at the placement.
    /// </summary>
    public class AxisNavigation : IPlotterElement
    {
        private const double WheelZoom = 1.2;
        private Plotter2D _plotter;

        public AxisPlacement Placement { get; set; }

        public Plotter Plotter { get { return _plotter; } }

        public void OnPlotterAttached(Plotter plotter)
        {
            _plotter = (Plotter2D)plotter;
            plotter.Host.MouseWheel += OnMouseWheel;
        }

        public void OnPlotterDetached(Plotter plotter)
        {
            plotter.Host.MouseWheel -= OnMouseWheel;
            _plotter = null;
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            NumericAxis axis = _plotter.Children.OfType<NumericAxis>().FirstOrDefault(a => a.Placement == Placement && a.IsMouseOver);
            if (axis == null || e.Handled)
                return;
            double factor = e.Delta > 0 ? 1 / WheelZoom : WheelZoom;
            Point point = e.GetPosition(_plotter.CentralGrid);
            if (axis.IsVertical)
                _plotter.Viewport.Zoom(point, 1, factor);
            else
                _plotter.Viewport.Zoom(point, factor, 1);
            e.Handled = true;
        }
    }
}
