// Stand-in for the maker's MTCommon library: shows a day of the week by its name in the current culture.
using System;
using System.Globalization;
using System.Windows.Data;

namespace MTCommon
{
    public class DayOfWeekToDescriptionConverter : IValueConverter
    {
        public static readonly DayOfWeekToDescriptionConverter Instance = new DayOfWeekToDescriptionConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DayOfWeek day ? CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string name = value as string;
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                if (string.Equals(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day), name, StringComparison.CurrentCultureIgnoreCase))
                    return day;
            }
            return Binding.DoNothing;
        }
    }
}
