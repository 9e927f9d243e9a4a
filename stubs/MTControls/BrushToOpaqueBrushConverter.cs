// Stand-in for the maker's MTControls library: BrushToOpaqueBrushConverter, which makes a light opaque brush of a brush's colour.
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MTControls
{
    /// <summary>
    /// Returns an opaque solid brush of the bound brush's colour lightened toward white by the part given as parameter
    /// (0 when none): a label's background in its line's colour, under text in that colour.
    /// </summary>
    public class BrushToOpaqueBrushConverter : IValueConverter
    {
        public static readonly BrushToOpaqueBrushConverter Instance = new BrushToOpaqueBrushConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var brush = value as SolidColorBrush;
            if (brush == null)
                return value;
            double white = Math.Max(0, Math.Min(1, parameter == null ? 0.0 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture)));
            Color color = brush.Color;
            Func<byte, byte> lighten = c => (byte)Math.Round(c + (255 - c) * white);
            return new SolidColorBrush(Color.FromRgb(lighten(color.R), lighten(color.G), lighten(color.B)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
