/*
 * Copies a time trigger: the base constructor copies what the base class holds, then every
 * schedule setting below is taken over from the other trigger.
 */
namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public partial class TimeWorkFlowTrigger
    {
        /// <summary>
        /// Copies another time trigger's target and schedule.
        /// </summary>
        private TimeWorkFlowTrigger(TimeWorkFlowTrigger trigger)
            : base(trigger)
        {
            // Each value is assigned as the other trigger holds it, with no check made between the
            // settings.
            Recurrence = trigger.Recurrence;
            DayInterval = trigger.DayInterval;
            WeekInterval = trigger.WeekInterval;
            MonthInterval = trigger.MonthInterval;
            YearInterval = trigger.YearInterval;
            DayOfWeekFlagged = trigger.DayOfWeekFlagged;
            DayOfWeek = trigger.DayOfWeek;
            WeekOfMonth = trigger.WeekOfMonth;
            MonthOfYear = trigger.MonthOfYear;
            ByPattern = trigger.ByPattern;
            Time = trigger.Time;
            TimeFormat = trigger.TimeFormat;
        }
    }
}
