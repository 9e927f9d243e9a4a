// Stand-in for Microsoft Research DynamicDataDisplay: the plotters, WPF controls that hold their chart elements
// around a plotting area (axes in the side panels, graphs and shapes in the central grid).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Navigation;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// An element of a plotter, which places itself when attached.
    /// </summary>
    public interface IPlotterElement
    {
        Plotter Plotter { get; }
        void OnPlotterAttached(Plotter plotter);
        void OnPlotterDetached(Plotter plotter);
    }

    /// <summary>
    /// Attaches the elements added to a plotter and detaches the removed ones.
    /// </summary>
    public sealed class PlotterChildrenCollection : Collection<IPlotterElement>
    {
        private readonly Plotter _plotter;

        internal PlotterChildrenCollection(Plotter plotter)
        {
            _plotter = plotter;
        }

        public void AddMany(params IPlotterElement[] elements)
        {
            foreach (IPlotterElement element in elements)
                Add(element);
        }

        protected override void InsertItem(int index, IPlotterElement item)
        {
            base.InsertItem(index, item);
            item.OnPlotterAttached(_plotter);
            _plotter.OnChildrenChanged();
        }

        protected override void RemoveItem(int index)
        {
            IPlotterElement item = this[index];
            base.RemoveItem(index);
            item.OnPlotterDetached(_plotter);
            _plotter.OnChildrenChanged();
        }

        protected override void ClearItems()
        {
            IPlotterElement[] items = this.ToArray();
            base.ClearItems();
            foreach (IPlotterElement item in items)
                item.OnPlotterDetached(_plotter);
            _plotter.OnChildrenChanged();
        }
    }

    public static class IEnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }

    public abstract class Plotter : ContentControl
    {
        private readonly StackPanel _leftPanel;
        private readonly StackPanel _rightPanel;
        private readonly StackPanel _topPanel;
        private readonly StackPanel _bottomPanel;

        /// <param name="hasPanels">Whether the plotter lays out its own side panels around its central grid.</param>
        protected Plotter(bool hasPanels)
        {
            CentralGrid = new Grid { ClipToBounds = true };
            Children = new PlotterChildrenCollection(this);
            if (!hasPanels)
            {
                Content = CentralGrid;
                return;
            }
            _leftPanel = new StackPanel { Orientation = Orientation.Horizontal };
            _rightPanel = new StackPanel { Orientation = Orientation.Horizontal };
            _topPanel = new StackPanel();
            _bottomPanel = new StackPanel();
            var layout = new Grid();
            for (int i = 0; i < 3; i++)
            {
                GridLength length = i == 1 ? new GridLength(1, GridUnitType.Star) : GridLength.Auto;
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = length });
                layout.RowDefinitions.Add(new RowDefinition { Height = length });
            }
            AddToLayout(layout, _topPanel, 0, 1);
            AddToLayout(layout, _leftPanel, 1, 0);
            AddToLayout(layout, CentralGrid, 1, 1);
            AddToLayout(layout, _rightPanel, 1, 2);
            AddToLayout(layout, _bottomPanel, 2, 1);
            Content = layout;
        }

        public PlotterChildrenCollection Children { get; }

        /// <summary>
        /// The plotting area.
        /// </summary>
        public Grid CentralGrid { get; }

        public StackPanel LeftPanel { get { return Host._leftPanel; } }
        public StackPanel RightPanel { get { return Host._rightPanel; } }
        public StackPanel BottomPanel { get { return Host._bottomPanel; } }
        internal StackPanel TopPanel { get { return Host._topPanel; } }

        /// <summary>
        /// The plotter whose side panels this plotter's axes go in.
        /// </summary>
        internal virtual Plotter Host { get { return this; } }

        internal virtual void OnChildrenChanged()
        {
        }

        private static void AddToLayout(Grid layout, UIElement element, int row, int column)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            layout.Children.Add(element);
        }
    }

    /// <summary>
    /// A plotter with a viewport: data coordinates shown in its plotting area.
    /// </summary>
    public class Plotter2D : Plotter
    {
        protected Plotter2D(bool hasPanels)
            : base(hasPanels)
        {
            Viewport = new Viewport2D(this);
            CentralGrid.SizeChanged += (s, e) => Viewport.Output = new Rect(e.NewSize);
        }

        public Viewport2D Viewport { get; }

        public CoordinateTransform Transform { get { return Viewport.Transform; } }

        public DataRect Visible
        {
            get { return Viewport.Visible; }
            set { Viewport.Visible = value; }
        }

        public void FitToView()
        {
            Viewport.FitToView();
        }

        internal override void OnChildrenChanged()
        {
            Viewport.OnContentBoundsChanged();
        }
    }

    /// <summary>
    /// A chart: a plotter with a horizontal axis, a grid, mouse navigation, a mouse cursor and a context menu.
    /// </summary>
    public class ChartPlotter : Plotter2D
    {
        private readonly NumericAxis _mainHorizontalAxis;
        private Visibility _mainVerticalAxisVisibility = Visibility.Visible;

        public ChartPlotter()
            : this(true)
        {
        }

        /// <param name="isMain">Whether the plotter is a chart of its own rather than one laid over another.</param>
        protected ChartPlotter(bool isMain)
            : base(isMain)
        {
            AxisGrid = new AxisGrid();
            if (!isMain)
                return;
            ContextMenu = new ContextMenu();
            MouseNavigation = new MouseNavigation();
            MouseCursor = new CursorCoordinateGraph();
            _mainHorizontalAxis = new HorizontalAxis();
            Children.Add(MouseNavigation);
            Children.Add(AxisGrid);
            Children.Add(_mainHorizontalAxis);
            Children.Add(MouseCursor);
        }

        public virtual NumericAxis MainHorizontalAxis { get { return _mainHorizontalAxis; } }

        public AxisGrid AxisGrid { get; }
        public MouseNavigation MouseNavigation { get; }
        public CursorCoordinateGraph MouseCursor { get; }

        /// <summary>
        /// The visibility of the default vertical axes.
        /// </summary>
        public Visibility MainVerticalAxisVisibility
        {
            get { return _mainVerticalAxisVisibility; }
            set
            {
                _mainVerticalAxisVisibility = value;
                foreach (NumericAxis axis in Children.OfType<NumericAxis>().Where(a => a.IsDefaultAxis && a.IsVertical))
                    axis.Visibility = value;
            }
        }
    }

    public enum ViewportConjunctionMode
    {
        None,
        /// <summary>
        /// Shares the horizontal range with the parent plotter and follows the changes of its vertical range in scale.
        /// </summary>
        ScaleOnly
    }

    /// <summary>
    /// A chart laid over the plotting area of another plotter, with its own vertical range; its axes go in the side
    /// panels of that plotter.
    /// </summary>
    public class DependentPlotter : ChartPlotter, IPlotterElement
    {
        private bool _following;

        public DependentPlotter()
            : base(false)
        {
            Viewport.PropertyChanged += OnViewportChanged;
        }

        public ViewportConjunctionMode ConjunctionMode { get; set; }

        /// <summary>
        /// The plotter this one is laid over.
        /// </summary>
        public Plotter2D Plotter { get; private set; }

        Plotter IPlotterElement.Plotter { get { return Plotter; } }

        public override NumericAxis MainHorizontalAxis { get { return (Plotter as ChartPlotter)?.MainHorizontalAxis; } }

        internal override Plotter Host { get { return Plotter?.Host ?? this; } }

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = (Plotter2D)plotter;
            plotter.CentralGrid.Children.Add(this);
            Plotter.Viewport.PropertyChanged += OnParentViewportChanged;
            if (ConjunctionMode == ViewportConjunctionMode.ScaleOnly)
            {
                DataRect parent = Plotter.Visible;
                Follow(new DataRect(parent.XMin, Visible.YMin, parent.Width, Visible.Height));
            }
        }

        public void OnPlotterDetached(Plotter plotter)
        {
            Plotter.Viewport.PropertyChanged -= OnParentViewportChanged;
            plotter.CentralGrid.Children.Remove(this);
            Plotter = null;
        }

        private void OnParentViewportChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            if (ConjunctionMode != ViewportConjunctionMode.ScaleOnly || !(e.OldValue is DataRect old) || !(e.NewValue is DataRect parent))
                return;
            DataRect visible = Visible;
            double scale = old.Height == 0 ? 1 : visible.Height / old.Height;
            Follow(new DataRect(parent.XMin, visible.YMin + (parent.YMin - old.YMin) * scale, parent.Width, parent.Height * scale));
        }

        private void OnViewportChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            if (_following || Plotter == null || ConjunctionMode != ViewportConjunctionMode.ScaleOnly || !(e.NewValue is DataRect visible))
                return;
            DataRect parent = Plotter.Visible;
            if (parent.XMin != visible.XMin || parent.Width != visible.Width)
                Plotter.Visible = new DataRect(visible.XMin, parent.YMin, visible.Width, parent.Height);
        }

        private void Follow(DataRect rect)
        {
            _following = true;
            try
            {
                Visible = rect;
            }
            finally
            {
                _following = false;
            }
        }
    }
}
