/*
 * A one-way binding converter that turns any value into its runtime Type, shared through one
 * static instance. A null value gives null back.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace LORRIRIA
{
    public sealed class ObjectToTypeConverter : IValueConverter
    {
        private static readonly ObjectToTypeConverter instance = new ObjectToTypeConverter();

        public static ObjectToTypeConverter Instance
        {
            get
            {
                return instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            return value.GetType();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only conversion from source to target is supported, so a two-way binding throws
            // here.
            throw new NotSupportedException();
        }
    }
}
