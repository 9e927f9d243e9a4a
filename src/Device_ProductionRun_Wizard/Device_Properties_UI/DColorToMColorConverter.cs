/*
 * Converts between System.Drawing.Color and WPF's Color in both directions by copying the alpha,
 * red, green and blue channels. A single shared Instance is used because the converter holds no
 * state.
 */
using System;
using System.Windows.Data;
using VelleNix;
namespace LORRIRIA {
    [ValueConversion(typeof(System.Drawing.Color), typeof(System.Windows.Media.Color))]
    public sealed class DColorToMColorConverter : IValueConverter
    {
        private static readonly DColorToMColorConverter instance = new DColorToMColorConverter();

        public static DColorToMColorConverter Instance {
            get { return instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The unboxing cast throws if the bound value is not a System.Drawing.Color.
            var dColor = (System.Drawing.Color)value;
            

            // convert
            return System.Windows.Media.Color.FromArgb(dColor.A, dColor.R, dColor.G, dColor.B);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The result is built from its channels alone, so it is an unnamed colour even when it
            // matches a known one.
            var mColor = (System.Windows.Media.Color)value;


            // convert
            return System.Drawing.Color.FromArgb(mColor.A, mColor.R, mColor.G, mColor.B);
        }
    }
}
