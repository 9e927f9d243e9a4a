/*
 * Defines relative date groups for datasets: seven weekday names, then today, yesterday, and wider
 * past spans ending with Older.
 */
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.DirectoryClasses
{
    public enum DatasetRelativeDate
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday,
        Today,
        Yesterday,
        LastWeek,
        TwoWeeksAgo,
        LastMonth,
        Older
    }
}
