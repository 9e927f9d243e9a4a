/*
 * Marks the four corners of the adorned area with filled red 5 by 5 squares, drawn in the adorner
 * layer. Positions come from the adorner's ActualWidth and ActualHeight, so each right or bottom
 * square sits 5 units inside that edge.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Drarivia
{
    internal sealed class CornerMarkerAdorner : Adorner
    {
        public CornerMarkerAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle((Brush)Brushes.Red, (Pen)null, new Rect(0.0, 0.0, 5.0, 5.0));
            drawingContext.DrawRectangle((Brush)Brushes.Red, (Pen)null, new Rect(0.0, this.ActualHeight - 5.0, 5.0, 5.0));
            drawingContext.DrawRectangle((Brush)Brushes.Red, (Pen)null, new Rect(this.ActualWidth - 5.0, 0.0, 5.0, 5.0));
            drawingContext.DrawRectangle((Brush)Brushes.Red, (Pen)null, new Rect(this.ActualWidth - 5.0, this.ActualHeight - 5.0, 5.0, 5.0));
        }
    }
}
