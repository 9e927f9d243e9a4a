/*
 * Converts a bool into an opacity for WPF bindings: true gives 1 and false gives 0.4. A single
 * shared instance is exposed through Instance. Only the one-way conversion works, since
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Net.Cache;

namespace LORRIRIA
{
    public sealed class WirelessClaimedToOpacityConverter : System.Windows.Data.IValueConverter
    {
        static WirelessClaimedToOpacityConverter()
        {
        }
        
        private static readonly WirelessClaimedToOpacityConverter instance = new WirelessClaimedToOpacityConverter();

        public static WirelessClaimedToOpacityConverter Instance
        {
            get
            {
                return instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double opacity = 1;
            // The value must be a boxed bool; unboxing null or any other type throws instead of
            // returning an opacity.
            if (!(bool)value)
            {
                opacity = .4;
            }

            return opacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back from an opacity is not supported, so this converter suits one-way
            // bindings only.
            throw new NotSupportedException();
        }
    }
}
