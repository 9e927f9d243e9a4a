/*
 * Pairs an IconAndTextHolder entry with a PageMediaSize and with width and height values. It
 * builds a "W x H" label from the two values after passing each through DisplayUnitConverter.
 * Setting Width or Height raises notifications for that property and for FriendlySize, so the
 * label refreshes; setting Size notifies nothing.
 */
using System.Printing;
using MTControls;

namespace LORRIRIA.Printing
{
    public class PageSizeITHolder : IconAndTextHolder
    {
        private PageMediaSize _size;
        private double _Width;
        private double _Height;

        public string FriendlySize
        {
            get
            {
                // Each dimension is converted separately and printed with at most two decimals,
                // dropping trailing zeros. For example, converted values 21 and 29.7 give "21 x
                // 29.7".
                double widthCaps = DisplayUnitConverter.Convert(Width);
                string result = widthCaps.ToString("0.##") + @" x ";
                double heightCaps = DisplayUnitConverter.Convert(Height);
                return result + heightCaps.ToString("0.##");
            }
        }

        public PageMediaSize Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public double Width
        {
            get { return _Width; }
            set
            {
                // Exact double comparison; only a changed value raises the two notifications.
                if (value == _Width) return;
                _Width = value;
                OnPropertyChanged("Width");
                OnPropertyChanged("FriendlySize");
            }
        }

        public double Height
        {
            get { return _Height; }
            set
            {
                if (value == _Height) return;
                _Height = value;
                OnPropertyChanged("Height");
                OnPropertyChanged("FriendlySize");
            }
        }
    }
}
