// Stand-in for Microsoft Research DynamicDataDisplay: numeric axes with their ticks, labels and titles, placed in
// the side panels of a plotter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    public enum AxisPlacement
    {
        Left,
        Right,
        Top,
        Bottom
    }

    internal static class AxisPanels
    {
        /// <summary>
        /// Adds the element to the side panel of the placement, outermost.
        /// </summary>
        internal static void Add(UIElement element, Plotter plotter, AxisPlacement placement)
        {
            switch (placement)
            {
                case AxisPlacement.Left:
                    plotter.LeftPanel.Children.Insert(0, element);
                    break;
                case AxisPlacement.Right:
                    plotter.RightPanel.Children.Add(element);
                    break;
                case AxisPlacement.Top:
                    plotter.TopPanel.Children.Insert(0, element);
                    break;
                default:
                    plotter.BottomPanel.Children.Add(element);
                    break;
            }
        }

        internal static void Remove(FrameworkElement element)
        {
            (element.Parent as Panel)?.Children.Remove(element);
        }
    }

    public sealed class LabelTickInfo<T>
    {
        public T Tick { get; internal set; }
    }

    /// <summary>
    /// Makes the labels of an axis: the text of a tick and, optionally, changes to the TextBlock that shows it.
    /// </summary>
    public sealed class NumericLabelProvider
    {
        private readonly Action _changed;
        private Func<LabelTickInfo<double>, string> _customFormatter;
        private Action<LabelTickInfo<double>, UIElement> _customView;

        internal NumericLabelProvider(Action changed)
        {
            _changed = changed;
        }

        public Func<LabelTickInfo<double>, string> CustomFormatter
        {
            get { return _customFormatter; }
            set
            {
                _customFormatter = value;
                _changed();
            }
        }

        public Action<LabelTickInfo<double>, UIElement> CustomView
        {
            get { return _customView; }
            set
            {
                _customView = value;
                _changed();
            }
        }

        public void SetCustomFormatter(Func<LabelTickInfo<double>, string> formatter)
        {
            CustomFormatter = formatter;
        }

        internal TextBlock CreateLabel(double tick)
        {
            var info = new LabelTickInfo<double> { Tick = tick };
            string text;
            try
            {
                text = _customFormatter != null ? _customFormatter(info) : tick.ToString("G6");
            }
            catch (Exception)
            {
                text = string.Empty;
            }
            var label = new TextBlock { Text = text };
            _customView?.Invoke(info, label);
            return label;
        }
    }

    /// <summary>
    /// Places ticks at round values.
    /// </summary>
    public class NumericTicksProvider
    {
        public event EventHandler Changed;

        /// <summary>
        /// About <paramref name="count"/> ticks between min and max.
        /// </summary>
        public virtual double[] GetTicks(double min, double max, int count)
        {
            return RoundTicks(min, max, count, 0);
        }

        protected void RaiseChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Multiples of a step of 1, 2 or 5 times a power of ten, at least minStep, between min and max.
        /// </summary>
        protected static double[] RoundTicks(double min, double max, int count, double minStep)
        {
            if (!(max > min) || double.IsInfinity(max - min))
                return new double[0];
            double raw = (max - min) / Math.Max(count, 1);
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double mantissa = raw / magnitude;
            double step = Math.Max((mantissa <= 1 ? 1 : mantissa <= 2 ? 2 : mantissa <= 5 ? 5 : 10) * magnitude, minStep);
            double first = Math.Ceiling(min / step);
            var ticks = new List<double>();
            for (int i = 0; (first + i) * step <= max && i < 1000; i++)
                ticks.Add((first + i) * step);
            return ticks.ToArray();
        }
    }

    /// <summary>
    /// An axis of plain numbers: tick marks and labels along one side of the plotting area.
    /// </summary>
    public class NumericAxis : Panel, IPlotterElement
    {
        public static readonly DependencyProperty ForegroundProperty = TextElement.ForegroundProperty.AddOwner(typeof(NumericAxis));

        private const double TickLength = 5;
        private Plotter2D _plotter;
        private AxisPlacement _placement = AxisPlacement.Left;
        private NumericTicksProvider _ticksProvider;
        private bool _isDefaultAxis;

        public NumericAxis()
        {
            LabelProvider = new NumericLabelProvider(ForceUpdate);
            TicksProvider = new NumericTicksProvider();
        }

        public Plotter Plotter { get { return _plotter; } }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public AxisPlacement Placement
        {
            get { return _placement; }
            set
            {
                if (_placement == value)
                    return;
                _placement = value;
                if (_plotter == null)
                    return;
                AxisPanels.Remove(this);
                AxisPanels.Add(this, _plotter, value);
                ForceUpdate();
            }
        }

        /// <summary>
        /// This stub creates the label provider once in the constructor and never lets it be
        /// replaced, whereas in DynamicDataDisplay an axis's LabelProvider property can also be
        /// set.
        /// </summary>
        public NumericLabelProvider LabelProvider { get; }

        /// <summary>
        /// The control that draws the axis: the axis itself.
        /// </summary>
        public NumericAxis AxisControl { get { return this; } }

        public NumericTicksProvider TicksProvider
        {
            get { return _ticksProvider; }
            set
            {
                if (_ticksProvider != null)
                    _ticksProvider.Changed -= OnTicksProviderChanged;
                _ticksProvider = value;
                _ticksProvider.Changed += OnTicksProviderChanged;
                ForceUpdate();
            }
        }

        /// <summary>
        /// Whether the axis grid draws lines at the ticks of this vertical axis.
        /// </summary>
        public bool IsDefaultAxis
        {
            get { return _isDefaultAxis; }
            set
            {
                _isDefaultAxis = value;
                (_plotter as ChartPlotter)?.AxisGrid.InvalidateVisual();
            }
        }

        public Func<double, double> ConvertToDouble { get; set; } = value => value;
        public Func<double, double> ConvertFromDouble { get; set; } = value => value;

        internal bool IsVertical
        {
            get { return _placement == AxisPlacement.Left || _placement == AxisPlacement.Right; }
        }

        /// <summary>
        /// The data values that carry a tick mark and a label.
        /// </summary>
        internal double[] Ticks { get; private set; } = new double[0];

        public void OnPlotterAttached(Plotter plotter)
        {
            _plotter = (Plotter2D)plotter;
            AxisPanels.Add(this, plotter, _placement);
            _plotter.Viewport.PropertyChanged += OnViewportChanged;
            ForceUpdate();
        }

        public void OnPlotterDetached(Plotter plotter)
        {
            _plotter.Viewport.PropertyChanged -= OnViewportChanged;
            AxisPanels.Remove(this);
            _plotter = null;
        }

        /// <summary>
        /// Recomputes the ticks and labels.
        /// </summary>
        public void ForceUpdate()
        {
            Children.Clear();
            if (_plotter == null || TicksProvider == null)
                return;
            DataRect visible = _plotter.Visible;
            Rect output = _plotter.Viewport.Output;
            Ticks = IsVertical
                ? TicksProvider.GetTicks(visible.YMin, visible.YMax, Math.Max(2, (int)(output.Height / 40)))
                : TicksProvider.GetTicks(visible.XMin, visible.XMax, Math.Max(2, (int)(output.Width / 120)));
            foreach (double tick in Ticks)
                Children.Add(LabelProvider.CreateLabel(tick));
            InvalidateVisual();
            (_plotter as ChartPlotter)?.AxisGrid.InvalidateVisual();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var size = new Size();
            foreach (UIElement label in InternalChildren)
            {
                label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                size.Width = Math.Max(size.Width, label.DesiredSize.Width);
                size.Height = Math.Max(size.Height, label.DesiredSize.Height);
            }
            return IsVertical ? new Size(size.Width + TickLength + 2, 0) : new Size(0, size.Height + TickLength + 2);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            for (int i = 0; i < InternalChildren.Count && _plotter != null; i++)
            {
                Size size = InternalChildren[i].DesiredSize;
                Point at = Position(Ticks[i]);
                InternalChildren[i].Arrange(IsVertical
                    ? new Rect(_placement == AxisPlacement.Left ? finalSize.Width - TickLength - 2 - size.Width : TickLength + 2, at.Y - size.Height / 2, size.Width, size.Height)
                    : new Rect(at.X - size.Width / 2, _placement == AxisPlacement.Bottom ? TickLength + 2 : finalSize.Height - TickLength - 2 - size.Height, size.Width, size.Height));
            }
            return finalSize;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            if (_plotter == null)
                return;
            var pen = new Pen(Foreground, 1);
            double edge = _placement == AxisPlacement.Left ? ActualWidth : _placement == AxisPlacement.Top ? ActualHeight : 0;
            double inner = _placement == AxisPlacement.Left || _placement == AxisPlacement.Top ? edge - TickLength : TickLength;
            if (IsVertical)
                dc.DrawLine(pen, new Point(edge, 0), new Point(edge, ActualHeight));
            else
                dc.DrawLine(pen, new Point(0, edge), new Point(ActualWidth, edge));
            foreach (double tick in Ticks)
            {
                Point at = Position(tick);
                if (IsVertical)
                    dc.DrawLine(pen, new Point(edge, at.Y), new Point(inner, at.Y));
                else
                    dc.DrawLine(pen, new Point(at.X, edge), new Point(at.X, inner));
            }
        }

        private Point Position(double tick)
        {
            return _plotter.Transform.DataToScreen(IsVertical ? new Point(0, tick) : new Point(tick, 0));
        }

        private void OnViewportChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            ForceUpdate();
        }

        private void OnTicksProviderChanged(object sender, EventArgs e)
        {
            ForceUpdate();
        }
    }

    public class HorizontalAxis : NumericAxis
    {
        public HorizontalAxis()
        {
            Placement = AxisPlacement.Bottom;
        }
    }

    /// <summary>
    /// The title of a vertical axis, turned to read along it.
    /// </summary>
    public class VerticalAxisTitle : ContentControl, IPlotterElement
    {
        private Plotter _plotter;
        private AxisPlacement _placement = AxisPlacement.Left;

        public VerticalAxisTitle()
        {
            VerticalAlignment = VerticalAlignment.Center;
            Refresh();
        }

        public Plotter Plotter { get { return _plotter; } }

        public AxisPlacement Placement
        {
            get { return _placement; }
            set
            {
                if (_placement == value)
                    return;
                _placement = value;
                if (_plotter != null)
                {
                    AxisPanels.Remove(this);
                    AxisPanels.Add(this, _plotter, value);
                }
                Refresh();
            }
        }

        /// <summary>
        /// Turns the title to its placement.
        /// </summary>
        public void Refresh()
        {
            LayoutTransform = new RotateTransform(_placement == AxisPlacement.Right ? 90 : -90);
        }

        public void OnPlotterAttached(Plotter plotter)
        {
            _plotter = plotter;
            AxisPanels.Add(this, plotter, _placement);
        }

        public void OnPlotterDetached(Plotter plotter)
        {
            AxisPanels.Remove(this);
            _plotter = null;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Axes
{
    /// <summary>
    /// Places ticks where the shown values are round, a plotted value v showing as v * Gain + Offset, at least
    /// MinStep (in shown units) apart.
    /// </summary>
    public class MTNumericTicksProvider : NumericTicksProvider
    {
        private double _minStep;
        private double _gain = 1;
        private double _offset;

        public double MinStep
        {
            get { return _minStep; }
            set
            {
                _minStep = value;
                RaiseChanged();
            }
        }

        public double Gain
        {
            get { return _gain; }
            set
            {
                _gain = value;
                RaiseChanged();
            }
        }

        public double Offset
        {
            get { return _offset; }
            set
            {
                _offset = value;
                RaiseChanged();
            }
        }

        public override double[] GetTicks(double min, double max, int count)
        {
            if (_gain == 0 || double.IsNaN(_gain))
                return base.GetTicks(min, max, count);
            double a = min * _gain + _offset, b = max * _gain + _offset;
            return RoundTicks(Math.Min(a, b), Math.Max(a, b), count, _minStep).Select(t => (t - _offset) / _gain).ToArray();
        }
    }
}
