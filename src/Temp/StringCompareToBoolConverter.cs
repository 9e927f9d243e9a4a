/*
 * A shared multi-binding converter that returns true when all bound values are equal under default
 * equality, so zero or one value also yields true.
 */
using System;
using System.Windows.Data;
using System.Linq;

namespace LORRIRIA
{
    public sealed class StringCompareToBoolConverter : System.Windows.Data.IMultiValueConverter
    {
        static readonly StringCompareToBoolConverter instance = new StringCompareToBoolConverter();

        public static StringCompareToBoolConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var items = values;
            // ["a","a"] has one distinct value and gives true; ["a","b"] has two and gives false.
            return items.Distinct().Count() < 2;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
