// Stand-in for the maker's MTCommon library: shows a day of the week by its name in the current culture.
using System;
using System.Globalization;

namespace MTCommon
{
    public class DayOfWeekToDescriptionConverter
    {
        public static readonly DayOfWeekToDescriptionConverter Instance = new DayOfWeekToDescriptionConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DayOfWeek day ? CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day) : value;
        }
    }
}
