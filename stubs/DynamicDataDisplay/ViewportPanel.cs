// Stand-in for Microsoft Research DynamicDataDisplay: panels that place their children at data coordinates over
// the plotting area, and the annotation bubbles of a chart.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.Charts;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>
    /// Holds the data coordinates that its children are centred on.
    /// </summary>
    public class ViewportPanel : Panel
    {
        public static readonly DependencyProperty XProperty = DependencyProperty.RegisterAttached("X", typeof(double), typeof(ViewportPanel),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsParentArrange));
        public static readonly DependencyProperty YProperty = DependencyProperty.RegisterAttached("Y", typeof(double), typeof(ViewportPanel),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static double GetX(DependencyObject element)
        {
            return (double)element.GetValue(XProperty);
        }

        public static void SetX(DependencyObject element, double value)
        {
            element.SetValue(XProperty, value);
        }

        public static double GetY(DependencyObject element)
        {
            return (double)element.GetValue(YProperty);
        }

        public static void SetY(DependencyObject element, double value)
        {
            element.SetValue(YProperty, value);
        }
    }

    /// <summary>
    /// A viewport panel over the plotting area of a plotter; a child without a coordinate is centred on that axis.
    /// </summary>
    public class ViewportHostPanel : ViewportPanel, IPlotterElement
    {
        private Plotter2D _plotter;

        public Plotter Plotter { get { return _plotter; } }

        public void OnPlotterAttached(Plotter plotter)
        {
            _plotter = (Plotter2D)plotter;
            plotter.CentralGrid.Children.Add(this);
            _plotter.Viewport.PropertyChanged += OnViewportChanged;
        }

        public void OnPlotterDetached(Plotter plotter)
        {
            _plotter.Viewport.PropertyChanged -= OnViewportChanged;
            plotter.CentralGrid.Children.Remove(this);
            _plotter = null;
        }

        /// <summary>
        /// Starts adding many children: they are laid out together on the next layout pass.
        /// </summary>
        public void BeginBatchAdd()
        {
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                Point center = new Point(finalSize.Width / 2, finalSize.Height / 2);
                if (_plotter != null)
                {
                    Point screen = _plotter.Transform.DataToScreen(new Point(GetX(child), GetY(child)));
                    center = new Point(double.IsNaN(screen.X) ? center.X : screen.X, double.IsNaN(screen.Y) ? center.Y : screen.Y);
                }
                Size size = child.DesiredSize;
                child.Arrange(new Rect(new Point(center.X - size.Width / 2, center.Y - size.Height / 2), size));
            }
            return finalSize;
        }

        private void OnViewportChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            InvalidateArrange();
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Shapes
{
    /// <summary>
    /// A text bubble at a point of the chart, bound to the Position, AnnotationLocation (screen offset),
    /// AnnotationText, LineBrush and Visibility properties of its data context. Its text is typed in the bubble,
    /// its edge drags it (moving AnnotationLocation by the drag) and its menu runs the data context's Delete command,
    /// unless the data context is IsReadOnly or the chart's own data context (the report) IsLocked or IsReadOnly.
    /// </summary>
    public class Annotation : ViewportHostPanel
    {
        public Annotation(object dataContext)
        {
            DataContext = dataContext;
            var text = new TextBox { Margin = new Thickness(4, 2, 4, 2), MinWidth = 40, AcceptsReturn = true, Background = Brushes.Transparent, BorderThickness = new Thickness(0) };
            text.SetBinding(TextBox.TextProperty, new Binding("AnnotationText") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged }); // a click on the chart takes no focus, so Save would miss text sent on leaving the box
            text.GotKeyboardFocus += (s, e) => text.IsReadOnly = IsReadOnly;
            var delete = new MenuItem { Header = "Delete" };
            delete.SetBinding(MenuItem.CommandProperty, new Binding("Delete"));
            var offset = new TranslateTransform();
            BindingOperations.SetBinding(offset, TranslateTransform.XProperty, new Binding("AnnotationLocation.X"));
            BindingOperations.SetBinding(offset, TranslateTransform.YProperty, new Binding("AnnotationLocation.Y"));
            var bubble = new Border { Child = text, Background = Brushes.LightYellow, BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(3), RenderTransform = offset };
            bubble.SetBinding(Border.BorderBrushProperty, new Binding("LineBrush"));
            bubble.ContextMenu = text.ContextMenu = new ContextMenu { Items = { delete } };
            bubble.ContextMenuOpening += (s, e) => e.Handled = IsReadOnly;
            Point? grip = null;
            bubble.MouseLeftButtonDown += (s, e) =>
            {
                if (e.OriginalSource == bubble && !IsReadOnly && bubble.CaptureMouse())
                {
                    grip = e.GetPosition(this);
                    e.Handled = true;
                }
            };
            bubble.MouseMove += (s, e) =>
            {
                if (grip == null)
                    return;
                Point now = e.GetPosition(this);
                Move(now - grip.Value);
                grip = now;
            };
            bubble.MouseLeftButtonUp += (s, e) => bubble.ReleaseMouseCapture();
            bubble.LostMouseCapture += (s, e) => grip = null;
            bubble.SetBinding(XProperty, new Binding("Position.X"));
            bubble.SetBinding(YProperty, new Binding("Position.Y"));
            bubble.SetBinding(VisibilityProperty, new Binding("Visibility"));
            Children.Add(bubble);
        }

        private bool IsReadOnly
        {
            get
            {
                if (Flag(DataContext, "IsReadOnly"))
                    return true;
                for (DependencyObject parent = VisualTreeHelper.GetParent(this); parent != null; parent = VisualTreeHelper.GetParent(parent))
                {
                    object owner = (parent as FrameworkElement)?.DataContext;
                    if (owner != null && owner != DataContext)
                        return Flag(owner, "IsLocked") || Flag(owner, "IsReadOnly");
                }
                return false;
            }
        }

        private void Move(Vector by)
        {
            var location = DataContext.GetType().GetProperty("AnnotationLocation");
            if (location == null || !location.CanWrite)
                return;
            var at = (Point)location.GetValue(DataContext, null);
            location.SetValue(DataContext, new Point(at.X + by.X, at.Y + by.Y), null);
        }

        private static bool Flag(object source, string name)
        {
            return true.Equals(source.GetType().GetProperty(name)?.GetValue(source, null));
        }
    }
}
