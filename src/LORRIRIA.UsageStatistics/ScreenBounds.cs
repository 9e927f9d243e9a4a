/*
 * Holds a screen's position and size as four integers serialized as XML attributes; FromRectangle
 * fills one by copying a drawing rectangle's X, Y, Width and Height.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// The position and size of one screen.
    /// </summary>
    public class ScreenBounds
    {
        [XmlAttribute("X")]
        public int X { get; set; }

        [XmlAttribute("Y")]
        public int Y { get; set; }

        [XmlAttribute("Width")]
        public int Width { get; set; }

        [XmlAttribute("Height")]
        public int Height { get; set; }

        public static ScreenBounds FromRectangle(Rectangle bounds)
        {
            return new ScreenBounds { X = bounds.X, Y = bounds.Y, Width = bounds.Width, Height = bounds.Height };
        }
    }
}
