/*
 * Holds a value, brush and thickness for a drawn line, and raises a property-changed notification
 * only when one of them actually changes. A Value change is also written to the console.
 */
using MTCommon;
using System;
using System.Windows.Media;

namespace Drarivia
{
    internal sealed class LineStyleModel : NotifyPropertyChangedBase
    {
        private double currentValue;
        private Brush brush;
        private double thickness;

        public double Value
        {
            get
            {
                return this.currentValue;
            }
            set
            {
                // The comparison is exact, so setting the same number raises nothing. NaN never
                // equals itself, so setting NaN always notifies.
                if (value == this.currentValue)
                    return;
                this.currentValue = value;
                Console.WriteLine(ch.A(-1120423452) + this.Value.ToString());
                this.OnPropertyChanged(ch.A(-1120515575));
            }
        }

        public Brush Brush
        {
            get
            {
                return this.brush;
            }
            set
            {
                // Brush is compared by reference, so an equal but distinct brush still notifies.
                if (value == this.brush)
                    return;
                this.brush = value;
                this.OnPropertyChanged(ch.A(-1120423437));
            }
        }

        public double Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                if (value == this.thickness)
                    return;
                this.thickness = value;
                this.OnPropertyChanged(ch.A(-1120483378));
            }
        }
    }
}
