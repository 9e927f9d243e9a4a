/*
 * Hosts one WPF control as the single visual child of an adorner, so it draws in the adorner layer
 * over the adorned element. The child is measured at the given constraint and arranged 20 units
 * below the adorner's top.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Drarivia
{
    internal class ControlAdorner : Adorner
    {
        private Control child;

        public ControlAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException();
            return (Visual)this.child;
        }

        public Control Child
        {
            get
            {
                return this.child;
            }
            set
            {
                // The old child is detached before the new one is attached, so a replaced control
                // does not stay registered as a visual child. Setting null only detaches.
                if (this.child != null)
                    this.RemoveVisualChild((Visual)this.child);
                this.child = value;
                if (this.child == null)
                    return;
                this.AddVisualChild((Visual)this.child);
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Child must be set before layout runs, since measure and arrange use it directly.
            this.child.Measure(constraint);
            return this.child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.child.Arrange(new Rect(new Point(0.0, 20.0), finalSize));
            return new Size(this.child.ActualWidth, this.child.ActualHeight);
        }
    }
}
