// Stand-in for the maker's MTCommon library: the converter that shows a day of the week by its name; the program only takes its instance.
namespace MTCommon
{
    public class DayOfWeekToDescriptionConverter
    {
        public static readonly DayOfWeekToDescriptionConverter Instance = new DayOfWeekToDescriptionConverter();
    }
}
