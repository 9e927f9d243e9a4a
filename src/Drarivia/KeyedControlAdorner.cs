/*
 * A control-hosting adorner that also carries a DBox as a key. The key is only stored and returned
 * and has no effect on layout or drawing.
 */
using LORRIRIA;
using System.Windows;

namespace Drarivia
{
    internal sealed class KeyedControlAdorner : ControlAdorner
    {
        private DBox key;

        public KeyedControlAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        public DBox Key
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
            }
        }
    }
}
