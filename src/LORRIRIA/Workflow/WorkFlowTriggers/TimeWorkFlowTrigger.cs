/*
 * Defines a time-based workflow trigger that decides whether the current minute matches a
 * recurrence schedule (one-off, daily, weekly, monthly or yearly) and computes the next moment it
 * will fire. Each schedule setter stores its value, raises a change notification and rebuilds the
 * readable Description, so the constructor and deserialization both pass through that path.
 * GetFirstTriggerTime turns the start Time into the first occurrence the schedule selects, and
 * TestDate and GetNextTriggerTime both count their intervals from that value. IsValid checks the
 * fields each recurrence reads, and GetObjectData and the private constructor round-trip the
 * schedule fields by key name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using VelleNix;
using MTCommon;
using MTCommon.Extensions;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    [Serializable]
    public partial class TimeWorkFlowTrigger : SyncWorkFlowTrigger
    {
        #region Strings

        /// <summary>
        /// Key names shared by change notifications and serialization entries; GetObjectData writes
        /// these strings and the serialization constructor matches on them, so renaming one stops
        /// previously stored values from being read back.
        /// </summary>
        const string RecurrencePropertyString = "Recurrence";
        const string DayIntervalPropertyString = "DayInterval";
        const string WeekIntervalPropertyString = "WeekInterval";
        const string MonthIntervalPropertyString = "MonthInterval";
        const string YearIntervalPropertyString = "YearInterval";
        const string DayOfWeekFlaggedPropertyString = "DayOfWeekFlagged";
        const string DayOfWeekPropertyString = "DayOfWeek";
        const string WeekOfMonthPropertyString = "WeekOfMonth";
        const string MonthOfYearPropertyString = "MonthOfYear";
        const string ByPatternPropertyString = "ByPattern";
        const string TimePropertyString = "Time";

        #endregion Strings
        #region Members
        /// <summary>
        /// Selects which of the fields below the matching and next-time logic reads.
        /// </summary>
        Recurrence _Recurrence; 

        /// <summary>
        /// Used as a step in days for Daily, and as a day of the month for non-pattern Monthly and
        /// Yearly, where it is clamped to the month's length in most places.
        /// </summary>
        int _DayInterval;

        int _WeekInterval;

        int _MonthInterval;

        int _YearInterval;

        /// <summary>
        /// Set of weekday flags used by Weekly; the pattern modes use the single _DayOfWeek
        /// instead.
        /// </summary>
        RecurrenceDayOfWeek _DayOfWeekF; 

        DayOfWeek _DayOfWeek;

        /// <summary>
        /// Together with _DayOfWeek, picks the nth weekday used by the ByPattern Monthly and Yearly
        /// modes.
        /// </summary>
        RecurrenceWeekOfMonth _WeekOfMonth;

        RecurrenceMonthOfYear _MonthOfYear;

        /// <summary>
        /// Switches Monthly and Yearly between a fixed day of the month (false) and an nth weekday
        /// (true).
        /// </summary>
        bool _ByPattern;

        /// <summary>
        /// Start of the schedule; its hour and minute are also the firing time that MatchTime
        /// compares against.
        /// </summary>
        DateTime _Time;

        /// <summary>
        /// Combined date and time pattern filled by UpdateDateTimeFormat; it plays no part in the
        /// schedule.
        /// </summary>
        string _timeFormat;

        #endregion Members
        #region Properties

        public override string Name
        {
            get
            {
                return Properties.WorkflowsRes.TimeTriggerName;
            }
        }

        public Recurrence Recurrence
        {
            get
            {
                return _Recurrence;
            }
            set
            {
                // The equality guard skips the notification and the Description rebuild when
                // nothing changed; every schedule setter below follows the same pattern.
                if (value == _Recurrence)
                    return;

                _Recurrence = value;

                OnPropertyChanged(RecurrencePropertyString);
                UpdateDescription();
            }
        }
        public int DayInterval
        {
            get
            {
                return _DayInterval;
            }
            set
            {
                if (value == _DayInterval)
                    return;

                _DayInterval = value;

                OnPropertyChanged(DayIntervalPropertyString);
                UpdateDescription();
            }
        }

        public int WeekInterval
        {
            get
            {
                return _WeekInterval;
            }
            set
            {
                if (value == _WeekInterval)
                    return;

                _WeekInterval = value;

                OnPropertyChanged(WeekIntervalPropertyString);
                UpdateDescription();
            }
        }

        public int MonthInterval
        {
            get
            {
                return _MonthInterval;
            }
            set
            {
                if (value == _MonthInterval)
                    return;

                _MonthInterval = value;

                OnPropertyChanged(MonthIntervalPropertyString);
                UpdateDescription();
            }
        }

        public int YearInterval
        {
            get
            {
                return _YearInterval;
            }
            set
            {
                if (value == _YearInterval)
                    return;

                _YearInterval = value;

                OnPropertyChanged(YearIntervalPropertyString);
                UpdateDescription();
            }
        }

        public RecurrenceDayOfWeek DayOfWeekFlagged
        {
            get
            {
                return _DayOfWeekF;
            }
            set
            {
                if (value == _DayOfWeekF)
                    return;

                _DayOfWeekF = value;

                OnPropertyChanged(DayOfWeekPropertyString);
                UpdateDescription();
            }
        }

        public DayOfWeek DayOfWeek
        {
            get
            {
                return _DayOfWeek;
            }
            set
            {
                if (value == _DayOfWeek)
                    return;

                _DayOfWeek = value;

                OnPropertyChanged(DayOfWeekPropertyString);
                UpdateDescription();
            }
        }

        public RecurrenceWeekOfMonth WeekOfMonth
        {
            get
            {
                return _WeekOfMonth;
            }
            set
            {
                if (value == _WeekOfMonth)
                    return;

                _WeekOfMonth = value;

                OnPropertyChanged(WeekOfMonthPropertyString);
                UpdateDescription();
            }
        }

        public RecurrenceMonthOfYear MonthOfYear
        {
            get
            {
                return _MonthOfYear;
            }
            set
            {
                if (value == _MonthOfYear)
                    return;

                _MonthOfYear = value;

                OnPropertyChanged(MonthOfYearPropertyString);
                UpdateDescription();
            }
        }

        public bool ByPattern
        {
            get
            {
                return _ByPattern;
            }
            set
            {
                if (value == _ByPattern)
                    return;

                _ByPattern = value;

                OnPropertyChanged(ByPatternPropertyString);
                UpdateDescription();
            }
        }

        public DateTime Time
        {
            get
            {
                return _Time;
            }
            set
            {
                if (value == _Time)
                    return;

                _Time = value;

                OnPropertyChanged(TimePropertyString);
                UpdateDescription();
            }
        }

        public string TimeFormat
        {
            get
            {
                return _timeFormat;
            }
            // Unlike the schedule properties, changing TimeFormat raises a notification but does
            // not rebuild Description.
            set
            {
                if (Equals(_timeFormat, value))
                    return;

                _timeFormat = value;

                OnPropertyChanged("TimeFormat");
            }
        }

        #endregion Properties
        /// <summary>
        /// Starts the schedule one hour from now with every interval set to 1, then derives the
        /// weekly flag and the month from that start.
        /// </summary>
        public TimeWorkFlowTrigger()
        {
            var now = DateTime.Now;
            // Seconds are zeroed and milliseconds dropped, so the start lies exactly on a minute
            // boundary.
            var startTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, now.Kind);
            // Time must be set first because the weekday flag and the month below are read back
            // from it.
            Time = startTime.AddHours(1);
            DayInterval = 1;
            WeekInterval = 1;
            MonthInterval = 1;
            YearInterval = 1;
            var time = Time;
            // DayOfWeek numbers Sunday as 0; subtracting 1 and wrapping maps Monday to 0 and
            // Sunday to 6, so a Wednesday start gives flag 2^2 = 4 and a Sunday start gives 2^6 =
            // 64.
            var dayOfWeek = (int)time.DayOfWeek - 1;

            if (dayOfWeek < 0)
                dayOfWeek += 7;

            DayOfWeekFlagged = (RecurrenceDayOfWeek)Math.Pow(2, dayOfWeek);
            DayOfWeek = DayOfWeek.Monday;
            time = Time;
            // The month number, 1 to 12, is cast directly to RecurrenceMonthOfYear.
            MonthOfYear = (RecurrenceMonthOfYear)time.Month;
            WeekOfMonth = RecurrenceWeekOfMonth.First;

            UpdateDateTimeFormat();
        }

        /// <summary>
        /// Rebuilds the trigger from stored entries through the public setters, so each entry also
        /// raises a notification and rebuilds Description; entries with unrecognized names are
        /// skipped, and fields without an entry are not set here.
        /// </summary>
        private TimeWorkFlowTrigger(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            foreach (SerializationEntry item in info)
            {
                switch (item.Name)
                {
                    case RecurrencePropertyString:
                        Recurrence = (Recurrence)info.GetValue(item.Name, typeof(Recurrence));
                        break;
                    case DayIntervalPropertyString:
                        DayInterval = info.GetInt32(item.Name);
                        break;
                    case WeekIntervalPropertyString:
                        WeekInterval = info.GetInt32(item.Name);
                        break;
                    case MonthIntervalPropertyString:
                        MonthInterval = info.GetInt32(item.Name);
                        break;
                    case YearIntervalPropertyString:
                        YearInterval = info.GetInt32(item.Name);
                        break;
                    case DayOfWeekFlaggedPropertyString:
                        DayOfWeekFlagged = (RecurrenceDayOfWeek)info.GetValue(item.Name, typeof(RecurrenceDayOfWeek));
                        break;
                    case DayOfWeekPropertyString:
                        DayOfWeek = (DayOfWeek)info.GetValue(item.Name, typeof(DayOfWeek));
                        break;
                    case WeekOfMonthPropertyString:
                        WeekOfMonth = (RecurrenceWeekOfMonth)info.GetValue(item.Name, typeof(RecurrenceWeekOfMonth));
                        break;
                    case MonthOfYearPropertyString:
                        MonthOfYear = (RecurrenceMonthOfYear)info.GetValue(item.Name, typeof(RecurrenceMonthOfYear));
                        break;
                    case ByPatternPropertyString:
                        ByPattern = info.GetBoolean(item.Name);
                        break;
                    case TimePropertyString:
                        Time = info.GetDateTime(item.Name);
                        break;
                }
            }
        }

        /// <summary>
        /// The device argument is not consulted; the result depends only on the current clock.
        /// </summary>
        protected override bool Test(Device d)
        {
            var now = DateTime.Now;

            return TestDate(now);
        }

        /// <summary>
        /// Returns true only when now is on the trigger's hour and minute, on or after the first
        /// occurrence's date, and on a day the recurrence selects. Seconds are ignored, so the
        /// result stays true for the whole firing minute.
        /// </summary>
        bool TestDate(DateTime now)
        {
            var firstTriggerTime = GetFirstTriggerTime();
            if (!MatchTime(now, firstTriggerTime) || now.Date < firstTriggerTime.Date) // not before its first day, as GetNextTriggerTime counts
                return false;

            switch (Recurrence)
            {
                case Recurrence.Yearly:
                    if (ByPattern)
                    {
                        // The years since the first occurrence must be a multiple of YearInterval;
                        // with interval 2, the years 0, 2 and 4 after the first occurrence pass
                        // and year 1 fails.
                        return (now.Year - firstTriggerTime.Year).Mod(YearInterval) == 0 &&
                              (int)MonthOfYear == now.Month && now.DayOfWeek == DayOfWeek && MatchWeekOfMonth(now, WeekOfMonth);
                    }
                    else
                    {
                        // Here DayInterval must equal the day of the month exactly, with no
                        // clamping to the month's length as in the monthly branch.
                        return (now.Year - firstTriggerTime.Year).Mod(YearInterval) == 0 &&
                              (int)MonthOfYear == now.Month && DayInterval == now.Day;
                    }
                        
                case Recurrence.Monthly:
                    if (ByPattern)
                    {
                        // Months are counted from the first occurrence, so with MonthInterval 3
                        // only every third month can match.
                        return now.MonthDiff(firstTriggerTime).Mod(MonthInterval) == 0 &&
                              now.DayOfWeek == DayOfWeek &&
                              MatchWeekOfMonth(now, WeekOfMonth);
                    }
                    else
                    {
                        // The wanted day is clamped to the month's length: DayInterval 31 matches
                        // day 30 in a 30-day month and the last day in February.
                        return now.MonthDiff(firstTriggerTime).Mod(MonthInterval) == 0 &&
                              Math.Min(DayInterval, DateTime.DaysInMonth(now.Year, now.Month)) == now.Day;
                    }
                        
                case Recurrence.Weekly:
                    return MatchWeeklyTrigger(now, firstTriggerTime);
                case Recurrence.Daily:
                    return now.IsMultipleOfDays(firstTriggerTime, DayInterval);
                case Recurrence.OneOff:
                    // A one-off trigger fires only on the first occurrence's date; the time of day
                    // was already checked above.
                    return now.Date == firstTriggerTime.Date;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Computes the next firing at or after the current clock. Before the first occurrence it
        /// returns that occurrence. After it, each branch jumps close to now by whole intervals,
        /// then steps forward until the result is not before now. A passed one-off trigger, or an
        /// unhandled recurrence, yields default(DateTime).
        /// </summary>
        public DateTime GetNextTriggerTime()
        {
            var now = DateTime.Now;

            var firstTriggerTime = GetFirstTriggerTime();

            if (now < firstTriggerTime)
            {
                return firstTriggerTime;
            }

            switch (Recurrence)
            {
                case Recurrence.OneOff:
                    {
                        return default(DateTime);

                    }
                case Recurrence.Daily:
                    {
                        // Whole days since the start date are rounded down to a multiple of
                        // DayInterval. With the start at day 0, now at day 7 and interval 3,
                        // floor(7/3) * 3 = 6; if day 6 at the firing time is already past, the
                        // loop adds 3 days and returns day 9.
                        var days = Math.Floor((now.Date - Time.Date).TotalDays / DayInterval) * DayInterval;
                        var ret = Time.AddDays(days);

                        for (; ret < now; ret = ret.AddDays(DayInterval)) ;

                        return ret;
                    }
                case Recurrence.Weekly:
                    {
                        var interval = 7;

                        var firstWeekStart = firstTriggerTime.StartOfWeek();
                        var currentWeekStart = now.StartOfWeek();
                        var complete = (int)Math.Floor((currentWeekStart.Date - firstWeekStart.Date).TotalDays / interval);
                        // Whole weeks between the two week starts are rounded down to a multiple
                        // of WeekInterval. With 5 weeks and interval 2 this gives 4, landing 28
                        // days after the first week start, plus the firing time of day.
                        var result = firstWeekStart.AddDays(((complete - (complete % WeekInterval)) * interval)) + firstTriggerTime.TimeOfDay;
                        // Steps one day at a time until a flagged weekday in an active week is not
                        // before now; this ends only if DayOfWeekFlagged selects at least one
                        // weekday that MatchDoW recognizes.
                        while (!MatchWeeklyTrigger(result, firstTriggerTime) || result < now)
                        {
                            result = result.AddDays(1);
                        }
                        return result;
                    }

                case Recurrence.Monthly:
                    {
                        // Integer division rounds the month difference down to a multiple of
                        // MonthInterval; 7 months with interval 3 gives 6.
                        var completeIntervals = now.MonthDiff(firstTriggerTime) / MonthInterval * MonthInterval;
                        var result = firstTriggerTime.AddMonths(completeIntervals);
                        if (ByPattern)
                        {
                            // GetNthWeekdayOfMonth uses only the year and month of result and
                            // returns midnight, so the firing time of day is added back.
                            result = GetNthWeekdayOfMonth(result, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                            while (result < now)
                            {
                                result = result.AddMonths(MonthInterval);
                                result = GetNthWeekdayOfMonth(result, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                            }
                        }
                        else
                        {
                            // Setting the clamped day through AddDays keeps the time of day
                            // carried in result.
                            var dayCompare = Math.Min(DayInterval, DateTime.DaysInMonth(result.Year, result.Month));
                            result = result.AddDays((dayCompare - result.Day));

                            while (result < now)
                            {
                                result = result.AddMonths(MonthInterval);
                                // dayCompare is recomputed at every step because AddMonths
                                // shortens the day in short months. With DayInterval 31 and
                                // interval 1, a February result sits on its last day; one month
                                // later the result is on day 28, and adding 31 - 28 = 3 days
                                // restores day 31.
                                dayCompare = Math.Min(DayInterval, DateTime.DaysInMonth(result.Year, result.Month));
                                result = result.AddDays((dayCompare - result.Day));
                            }
                        }
                        return result;
                    }

                case Recurrence.Yearly:
                    {
                        if (ByPattern)
                        {
                            // The yearly pattern reuses the monthly arithmetic, with YearInterval
                            // expressed in months; interval 2 becomes 24 months.
                            var monthInterval = YearInterval * 12;

                            var completeIntervals = now.MonthDiff(firstTriggerTime) / monthInterval * monthInterval;
                            var result = firstTriggerTime.AddMonths(completeIntervals);
                            result = GetNthWeekdayOfMonth(result, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;

                            while (result < now)
                            {
                                result = result.AddYears(YearInterval);
                                result = GetNthWeekdayOfMonth(result, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                            }
                            return result;
                        }
                        else
                        {
                            var result = firstTriggerTime;
                            // Advances in whole YearInterval steps until the result is not before
                            // now and its month can hold DayInterval. With DayInterval 29 in
                            // February and interval 1, years whose February has 28 days are
                            // skipped.
                            for (; result < now || DayInterval > DateTime.DaysInMonth(result.Year, result.Month); result = result.AddYears(YearInterval)) ;

                            var dayCompare = Math.Min(DayInterval, DateTime.DaysInMonth(result.Year, result.Month));
                            // Sets the day to DayInterval, clamped to the month's length, and
                            // keeps the time of day.
                            result = result.AddDays((dayCompare - result.Day));
                            return result;
                        }
                    }
            }

            return default(DateTime);
        }

        /// <summary>
        /// Overwrites this trigger's schedule with fixed sample settings and writes the TestDate
        /// result for each sample moment to the console; the trigger keeps the last sample settings
        /// afterwards.
        /// </summary>
        public void TestTimes()
        {
            var now = new DateTime(); //time of trigger

            Time = new DateTime(2014, 7, 11, 16, 45, 5); //July 11th, 2014 4:45:05 PM
            DayInterval = 2;
            Recurrence = Recurrence.Daily;
            now = Time;
            Console.WriteLine(TestDate(now.AddDays(6)));
            
            Time = new DateTime(2014, 7, 11, 16, 45, 5); //July 11th, 2014 4:45:05 PM
            Recurrence = Recurrence.Daily;
            now = Time;
            now = now.AddDays(6);
            // The samples 50 ms before and after the same moment fall in the same minute, so both
            // results show that matching is by hour and minute only.
            Console.WriteLine(TestDate(now.AddMilliseconds(-50)));
            now = Time;
            now = now.AddDays(6);
            Console.WriteLine(TestDate(now.AddMilliseconds(50)));

            Recurrence = Recurrence.Weekly;
            WeekInterval = 2;
            DayOfWeekFlagged = RecurrenceDayOfWeek.Tuesday | RecurrenceDayOfWeek.Thursday | RecurrenceDayOfWeek.Friday;
            now = Time;
            Console.WriteLine(TestDate(now.AddDays(14)));
            now = Time;
            Console.WriteLine(TestDate(now.AddDays(21)));
            now = Time;
            Console.WriteLine(TestDate(now.AddDays(28)));
            now = Time;
            Console.WriteLine(TestDate(now.AddDays(13)));
            now = Time;
            Console.WriteLine(TestDate(now.AddDays(12)));
            now = Time;
            now = now.AddDays(14);
            Console.WriteLine(TestDate(now.AddMilliseconds(-100)));
            
            Recurrence = Recurrence.Monthly;
            ByPattern = false;
            DayInterval = 11;
            MonthInterval = 2;
            Console.WriteLine(TestDate(new DateTime(2015, 6, 11, 16, 45, 5)));
            Console.WriteLine(TestDate(new DateTime(2015, 5, 11, 16, 45, 5)));

            MonthInterval = 5;
            Console.WriteLine(TestDate(new DateTime(2015, 10, 11, 16, 45, 5)));
            Console.WriteLine(TestDate(new DateTime(2015, 9, 11, 16, 45, 5)));

            Recurrence = Recurrence.Monthly;
            ByPattern = true;
            MonthInterval = 1;
            WeekOfMonth = RecurrenceWeekOfMonth.Second;
            DayOfWeekFlagged = RecurrenceDayOfWeek.Friday;
            Console.WriteLine(TestDate(new DateTime(2014, 8, 8, 16, 45, 5)));
            Console.WriteLine(TestDate(new DateTime(2014, 8, 9, 16, 45, 5)));
        }

        /// <summary>
        /// Checks that the fields read by the chosen recurrence hold usable values; OneOff and any
        /// other value always count as valid.
        /// </summary>
        public override bool IsValid()
        {
            switch (Recurrence)
            {
                case Recurrence.Yearly:
                    var baseAsYearly = YearInterval > 0;
                    if (ByPattern)
                    {
                        return baseAsYearly;
                    }
                    else if (baseAsYearly && DayInterval > 0)
                    {
                        var dayToCheck = DayInterval;
                        // The year 2000 is a leap year, so February counts 29 days here:
                        // DayInterval 30 with February fails and 29 passes.
                        if (dayToCheck > DateTime.DaysInMonth(2000, (int)MonthOfYear)) // a day the month never has: no next time would be found
                            return false;
                        // A day that fits only some years, such as 29 in February, is accepted
                        // when the next computed occurrence falls in a year whose month holds that
                        // day.
                        var tempDate = GetNextTriggerTime();

                        return dayToCheck <= DateTime.DaysInMonth(tempDate.Year, (int)MonthOfYear);
                    }
                    return false;
                case Recurrence.Monthly:
                    if (ByPattern)
                    {
                        return MonthInterval > 0;
                    }
                    else
                    {
                        // Days 1 to 31 are accepted; shorter months are handled by the clamping in
                        // the matching and next-time code.
                        return DayInterval > 0 && DayInterval < 32 && MonthInterval > 0;
                    }

                case Recurrence.Weekly:
                    // An empty flag set would leave the weekly search loops with no day to stop
                    // on.
                    return WeekInterval > 0 && DayOfWeekFlagged > 0;
                case Recurrence.Daily:
                    return DayInterval > 0;
                case Recurrence.OneOff:
                default:
                    return true;
            }
        }

        public void UpdateDateTimeFormat()
        {
            // Joins the culture's short date and short time patterns with a single space.
            TimeFormat = Helpers.GetShortDateFormat() + " " + Helpers.GetShortTimeFormat();
        }

        #region Private methods

        /// <summary>
        /// Counts whole weeks from the start of the first occurrence's week. The day passes when
        /// that count is a multiple of WeekInterval and its weekday is flagged. With WeekInterval
        /// 2, a day 10 days after that week start is in week 1 and fails; a day 15 days after it is
        /// in week 2 and passes if its weekday is flagged.
        /// </summary>
        private bool MatchWeeklyTrigger(DateTime time, DateTime firstTriggerTime)
        {
            var firstWeekStart = firstTriggerTime.StartOfWeek();
            return (Math.Floor((time - firstWeekStart).TotalDays / 7) % WeekInterval == 0 && MatchDoW(time.DayOfWeek, DayOfWeekFlagged));
        }

        /// <summary>
        /// Tests only the one flag bit that belongs to the given weekday; other flags in rDay do
        /// not affect the result.
        /// </summary>
        private bool MatchDoW(DayOfWeek day, RecurrenceDayOfWeek rDay)
        {
            switch (day)
            {
                case DayOfWeek.Monday:
                    return (rDay & RecurrenceDayOfWeek.Monday) == RecurrenceDayOfWeek.Monday;
                case DayOfWeek.Tuesday:
                    return (rDay & RecurrenceDayOfWeek.Tuesday) == RecurrenceDayOfWeek.Tuesday;
                case DayOfWeek.Wednesday:
                    return (rDay & RecurrenceDayOfWeek.Wednesday) == RecurrenceDayOfWeek.Wednesday;
                case DayOfWeek.Thursday:
                    return (rDay & RecurrenceDayOfWeek.Thursday) == RecurrenceDayOfWeek.Thursday;
                case DayOfWeek.Friday:
                    return (rDay & RecurrenceDayOfWeek.Friday) == RecurrenceDayOfWeek.Friday;
                case DayOfWeek.Saturday:
                    return (rDay & RecurrenceDayOfWeek.Saturday) == RecurrenceDayOfWeek.Saturday;
                case DayOfWeek.Sunday:
                    return (rDay & RecurrenceDayOfWeek.Sunday) == RecurrenceDayOfWeek.Sunday;
                default:
                    return false;
            }
        }

        /// <summary>
        /// For Last, the day must be the final day of the month; otherwise DayOfMonth() must equal
        /// the numeric value of weekOfMonth.
        /// </summary>
        private bool MatchWeekOfMonth(DateTime time, RecurrenceWeekOfMonth weekOfMonth)
        {
            if (weekOfMonth == RecurrenceWeekOfMonth.Last)
            {
                return (time.DayOfMonth() == time.TotalDaysInMonth());
            }

            return (time.DayOfMonth() == (int)weekOfMonth);
        }

        /// <summary>
        /// Derives the first moment the schedule selects, starting from Time; TestDate and
        /// GetNextTriggerTime count their intervals from this value. For Daily, Time is returned
        /// unchanged.
        /// </summary>
        internal DateTime GetFirstTriggerTime()
        {
            var firstTriggerTime = Time;

            switch (Recurrence)
            {
                case Recurrence.Daily:
                    break;
                case Recurrence.Weekly:
                    {
                        // Walks forward day by day to the first flagged weekday and keeps Time's
                        // time of day; it stops only if at least one recognized weekday is
                        // flagged.
                        while (!MatchDoW(firstTriggerTime.DayOfWeek, DayOfWeekFlagged))
                        {
                            firstTriggerTime = firstTriggerTime.AddDays(1);
                        }
                        break;
                    }
                case Recurrence.Monthly:
                    {
                        if (ByPattern)
                        {
                            firstTriggerTime = GetNthWeekdayOfMonth(Time, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                            // If this month's nth weekday at the firing time is already before
                            // Time, the next month's occurrence is used instead.
                            if (firstTriggerTime < Time)
                            {
                                var firstOccuranceInMonth = GetNthWeekdayOfMonth(Time.AddMonths(1), DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                                firstTriggerTime = firstOccuranceInMonth;
                            }
                        }
                        else
                        {
                            // Builds the clamped day in Time's month at Time's hour and minute,
                            // with the seconds dropped.
                            firstTriggerTime = new DateTime(Time.Year, Time.Month,
                                                        Math.Min(DayInterval, DateTime.DaysInMonth(Time.Year, Time.Month)),
                                                        Time.Hour, Time.Minute, 0);

                            if (firstTriggerTime < Time)
                            {
                                // AddMonths keeps the clamped day, so the day is clamped again for
                                // the new month; a day 30 carried into a 31-day month is raised
                                // back to 31 when DayInterval is 31.
                                firstTriggerTime = firstTriggerTime.AddMonths(1);
                                var dayCompare = Math.Min(DayInterval, DateTime.DaysInMonth(firstTriggerTime.Year, firstTriggerTime.Month));
                                firstTriggerTime = firstTriggerTime.AddDays((dayCompare - firstTriggerTime.Day));
                            }
                        }

                        break;
                    }
                case Recurrence.Yearly:
                    {
                        // Moves to MonthOfYear within Time's year. AddMonths clamps the day if
                        // that month is shorter, and the result may lie before Time; both branches
                        // below handle that by moving on a year.
                        firstTriggerTime = firstTriggerTime.AddMonths((int)MonthOfYear - firstTriggerTime.Month);
                        
                        if (ByPattern)
                        {
                            firstTriggerTime = GetNthWeekdayOfMonth(firstTriggerTime, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                            if (firstTriggerTime < Time)
                            {
                                firstTriggerTime = firstTriggerTime.AddYears(1);
                                firstTriggerTime = GetNthWeekdayOfMonth(firstTriggerTime, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                            }
                        }
                        else
                        {
                            // Advances whole years until the moment is not before Time and the
                            // month is long enough for DayInterval, then sets that day with
                            // AddDays, which keeps the time of day.
                            while (firstTriggerTime < Time || DayInterval > DateTime.DaysInMonth(firstTriggerTime.Year, firstTriggerTime.Month))
                            {
                                firstTriggerTime = firstTriggerTime.AddYears(1);
                            }

                            firstTriggerTime = firstTriggerTime.AddDays(DayInterval - firstTriggerTime.Day);
                            
                        }

                        break;
                    }
            }
            
            return firstTriggerTime;
        }

        /// <summary>
        /// Finds the first dayOfWeek in time's month, counting from day 1, then adds whole weeks.
        /// With numeric value 2 and a first Friday on the 3rd, the result is the 10th. The result
        /// is at midnight, so every caller adds Time.TimeOfDay.
        /// </summary>
        private DateTime GetNthWeekdayOfMonth(DateTime time, DayOfWeek dayOfWeek, RecurrenceWeekOfMonth weekOfMonth)
        {
            var firstWeekday = new DateTime(time.Year, time.Month, 1);
            while (firstWeekday.DayOfWeek != dayOfWeek)
            {
                firstWeekday = firstWeekday.AddDays(1);
            }

            var weekCompare = weekOfMonth == RecurrenceWeekOfMonth.Last ?
                (int)firstWeekday.TotalDaysInMonth() :
                (int)weekOfMonth;

            firstWeekday = firstWeekday.AddDays((weekCompare - 1) * 7);
            return firstWeekday;
        }

        private bool MatchTime(DateTime t1, DateTime t2)
        {
            // Seconds and milliseconds never affect a match; only the hour and minute are
            // compared.
            return t1.Hour == t2.Hour && t1.Minute == t2.Minute;
        }

        public override LORRIRIA.Workflows.WorkFlowTriggers.WorkFlowTrigger Clone()
        {
            return new TimeWorkFlowTrigger(this);
        }

        /// <summary>
        /// Rebuilds Description from the localized format for the current Recurrence. It passes the
        /// firing time and the start date, formatted with the current short patterns. A Recurrence
        /// value outside the listed cases leaves Description unchanged.
        /// </summary>
        protected override void UpdateDescription()
        {
            var timeFormat = Helpers.GetShortTimeFormat();
            var timeString = Time.ToString(timeFormat);

            var dayString = Time.ToString(Helpers.GetShortDateFormat());
            var dowConverter = DayOfWeekToDescriptionConverter.Instance;

            switch (Recurrence)
            {
                case Recurrence.OneOff:
                    Description = string.Format(Properties.WorkflowsRes.TimeTriggerDescOneTimeFormat,
                                                timeString, dayString);
                    break;
                case Recurrence.Daily:
                    Description = string.Format(Properties.WorkflowsRes.TimeTriggerDescDailyFormat,
                                                timeString, DayInterval, dayString);
                    break;
                case Recurrence.Weekly:
                    var dowString = string.Empty;
                    // An empty flag set gives an empty weekday list rather than calling
                    // GetDaysOfWeekList.
                    if (DayOfWeekFlagged > 0)
                        dowString = GetDaysOfWeekList(DayOfWeekFlagged);
                    Description = string.Format(Properties.WorkflowsRes.TimeTriggerDescWeeklyFormat,
                                                timeString, WeekInterval, dowString, dayString);
                    break;
                case Recurrence.Monthly:
                    if (ByPattern)
                        Description = string.Format(Properties.WorkflowsRes.TimeTriggerDescMonthlyPatternFormat,
                                                    timeString, WeekOfMonth.GetDescription().ToLower(), DayOfWeek.GetDayOfWeekDescription(), MonthInterval, dayString);
                    else
                        Description = string.Format(Properties.WorkflowsRes.TimeTriggerDescMonthlyFormat,
                                                    timeString, DayInterval, MonthInterval, dayString);
                    break;
                case Recurrence.Yearly:
                    if (ByPattern)
                        Description = string.Format(Properties.WorkflowsRes.TimeTriggerDescYearlyPatternFormat,
                                                    timeString, YearInterval, WeekOfMonth.GetDescription().ToLower(), DayOfWeek.GetDayOfWeekDescription(), MonthOfYear.GetDescription(), dayString);
                    else
                        Description = string.Format(Properties.WorkflowsRes.TimeTriggerDescYearlyFormat,
                                                    timeString, YearInterval, MonthOfYear.GetDescription(), DayInterval, dayString);
                    break;
            }
        }

        /// <summary>
        /// Collects the description of each enum value whose bits are all present in weekdays, in
        /// the order Enum.GetValues returns them. The descriptions are joined with the culture's
        /// list separator plus a space, so a separator of "," gives ", ".
        /// </summary>
        private string GetDaysOfWeekList(RecurrenceDayOfWeek weekdays)
        {
            List<string> descriptions = new List<string>();
            foreach (RecurrenceDayOfWeek wd in Enum.GetValues(typeof(RecurrenceDayOfWeek)))
            {
                if ((weekdays & wd) != wd)
                    continue;
                descriptions.Add(wd.GetDescription());
            }
            return string.Join(string.Format("{0} ", LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator), descriptions);
        }

        public override string ToString()
        {
            return Description;
        }
        #endregion Private methods

        #region Serialization

        /// <summary>
        /// Writes the schedule fields under the same keys the serialization constructor matches;
        /// TimeFormat is not stored.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(RecurrencePropertyString, Recurrence);
            info.AddValue(DayIntervalPropertyString, DayInterval);
            info.AddValue(WeekIntervalPropertyString, WeekInterval);
            info.AddValue(MonthIntervalPropertyString, MonthInterval);
            info.AddValue(YearIntervalPropertyString, YearInterval);
            info.AddValue(DayOfWeekFlaggedPropertyString, DayOfWeekFlagged);
            info.AddValue(DayOfWeekPropertyString, DayOfWeek);
            info.AddValue(WeekOfMonthPropertyString, WeekOfMonth);
            info.AddValue(MonthOfYearPropertyString, MonthOfYear);
            info.AddValue(ByPatternPropertyString, ByPattern);
            info.AddValue(TimePropertyString, Time);
        }

        #endregion Serialization
    }
}
