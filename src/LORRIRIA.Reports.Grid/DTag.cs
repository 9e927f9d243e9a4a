using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// A tag shown over a grid cell: it presents its context and goes away when it loses focus.
    /// </summary>
    public class DTag : Adorner
    {
        public DTag(UIElement adornedElement, object context)
            : base(adornedElement)
        {
            Child = new ContentControl { DataContext = context, Content = context, Focusable = true, Background = SystemColors.InfoBrush };
            AddVisualChild(Child);
            Focusable = true;
        }

        /// <summary>
        /// The grid item the tag belongs to.
        /// </summary>
        public DBox Key { get; set; }

        public FrameworkElement Child { get; private set; }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return Child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            Child.Measure(constraint);
            return Child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Child.Arrange(new Rect(new Point(0, AdornedElement.RenderSize.Height), finalSize));
            return finalSize;
        }
    }
}
