// Stand-in for Microsoft Research DynamicDataDisplay: colour helpers.
using System;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay
{
    public static class ColorHelper
    {
        /// <summary>
        /// The colour as 0xRRGGBBAA.
        /// </summary>
        public static int ToRgba32(Color color)
        {
            return (color.R << 24) | (color.G << 16) | (color.B << 8) | color.A;
        }

        public static Color FromRgba32(int rgba)
        {
            return Color.FromArgb((byte)rgba, (byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8));
        }
    }

    /// <summary>
    /// A colour by hue (degrees), saturation and brightness (0 to 1).
    /// </summary>
    public struct HsbColor
    {
        public HsbColor(double hue, double saturation, double brightness)
        {
            Hue = hue;
            Saturation = saturation;
            Brightness = brightness;
        }

        public double Hue { get; }
        public double Saturation { get; }
        public double Brightness { get; }

        public Color ToArgbColor()
        {
            double sector = (Hue % 360 + 360) % 360 / 60;
            double chroma = Brightness * Saturation;
            double second = chroma * (1 - Math.Abs(sector % 2 - 1));
            double[] rgb;
            switch ((int)sector)
            {
                case 0: rgb = new[] { chroma, second, 0 }; break;
                case 1: rgb = new[] { second, chroma, 0 }; break;
                case 2: rgb = new[] { 0, chroma, second }; break;
                case 3: rgb = new[] { 0, second, chroma }; break;
                case 4: rgb = new[] { second, 0, chroma }; break;
                default: rgb = new[] { chroma, 0, second }; break;
            }
            double m = Brightness - chroma;
            return Color.FromRgb((byte)Math.Round((rgb[0] + m) * 255), (byte)Math.Round((rgb[1] + m) * 255), (byte)Math.Round((rgb[2] + m) * 255));
        }
    }
}
