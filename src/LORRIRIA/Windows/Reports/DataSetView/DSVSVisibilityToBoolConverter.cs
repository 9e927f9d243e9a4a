/*
 * Turns a collection view group of view states into a three-state value: false when none is
 * visible, true when all are, and null when visibility is mixed or the value is not a group.
 * ConvertBack throws, so it suits one-way bindings only.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA
{
    sealed class DSVSVisiblityToBoolConverter : IValueConverter
    {
        // We make this a singleton so that we can use it inside a XAML style as a resource
        static readonly DSVSVisiblityToBoolConverter instance = new DSVSVisiblityToBoolConverter();
        public static DSVSVisiblityToBoolConverter Instance { get { return instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is CollectionViewGroup cvg))
                return null;
            var d = cvg.ItemCount;
            // Each item is cast to ViewStateBase; for example, 3 items with 2 visible give null.
            var n = cvg.Items.Count(s => (s as Reports.DSViewStates.ViewStateBase).Visible);
            if (n == 0)
                return false;
            if (n < d)
                return null;
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
