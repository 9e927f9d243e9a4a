// Stand-in for the maker's MTControls library: BrushToOpaqueBrushConverter, which gives a brush's colour a set opacity.
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MTControls
{
    /// <summary>
    /// Returns a solid brush of the bound brush's colour with the opacity given as parameter (1 when none).
    /// </summary>
    public class BrushToOpaqueBrushConverter : IValueConverter
    {
        public static readonly BrushToOpaqueBrushConverter Instance = new BrushToOpaqueBrushConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var brush = value as SolidColorBrush;
            if (brush == null)
                return value;
            double opacity = parameter == null ? 1.0 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            Color color = brush.Color;
            color.A = (byte)Math.Round(255 * Math.Max(0, Math.Min(1, opacity)));
            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
