/*
 * Pairs an IconAndTextHolder entry with a printing PageOrientation, without change notification.
 */
using System.Printing;

namespace LORRIRIA.Printing
{
    public class OrientationITHolder : IconAndTextHolder
    {
        private PageOrientation _orientation;

        public PageOrientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }
    }
}
