/*
 * Turns values shown in the interface back into objects: a day-of-week pattern through the Actipro
 * converter, and a culture from its title-cased native name.
 */
using System;
using System.Globalization;
using System.Linq;

namespace LORRIRIA
{
    public sealed partial class CultureAwareDayOfWeekFormatPatternConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the localization engine's culture rather than the binding's, so the text is
            // parsed in the language the program shows.
            return new ActiproSoftware.Windows.Data.DayOfWeekFormatPatternConverter().ConvertBack(value, targetType, parameter, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture);
        }
    }

    public sealed partial class CultureNameConverter
    {
        /// <summary>Finds the culture whose name, as <see cref="Convert"/> gives it, is the value.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null when the value is not a string or no culture's title-cased native name
            // equals it; the first match wins.
            return CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.TextInfo.ToTitleCase(c.NativeName) == value as string);
        }
    }
}
