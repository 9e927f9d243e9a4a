using System;

namespace LORRIRIA.Workflows
{
    /// <summary>
    /// How often a time trigger fires.
    /// </summary>
    public enum Recurrence
    {
        OneOff,
        Daily,
        Weekly,
        Monthly,
        Yearly,
    }

    /// <summary>
    /// The days of the week a weekly time trigger fires on.
    /// </summary>
    [Flags]
    public enum RecurrenceDayOfWeek
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
    }

    /// <summary>
    /// Which occurrence of a weekday in its month a time trigger fires on.
    /// </summary>
    public enum RecurrenceWeekOfMonth
    {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5,
    }

    public enum RecurrenceMonthOfYear
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December,
    }
}
