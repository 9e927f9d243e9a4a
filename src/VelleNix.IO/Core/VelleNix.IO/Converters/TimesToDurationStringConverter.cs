using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts the start and end times of a test into the duration of the test as a string
    /// </summary>
    public sealed class TimesToDurationStringConverter : IMultiValueConverter
    {
        private static readonly TimesToDurationStringConverter instance = new TimesToDurationStringConverter();

        /// <summary>
        /// Static instance of the TimesToDurationStringConverter
        /// </summary>
        public static TimesToDurationStringConverter Instance => instance;

        /// <summary>
        /// Converts the start and end times of a test into the duration of the test as a string
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing value or one that is not a DateTime, such as an unset value during
            // loading, gives an empty string.
            if (!(values[0] is DateTime) || !(values[1] is DateTime))
                return string.Empty;

            DateTime startTime = (DateTime)values[0];
            DateTime stopTime = (DateTime)values[1];

            // Both ends go through ToUniversalTime so Local and Utc inputs, or a span across a
            // daylight-saving change, use one clock; Unspecified values are treated as local.
            DateTime start = startTime.ToUniversalTime();
            TimeSpan timeElapsed = stopTime.ToUniversalTime() - start;

            // An exact zero span shows the "less than" text with the seconds unit instead of an
            // empty string.
            if (timeElapsed == TimeSpan.Zero)
                return string.Format(Resources.LessThanTest, Resources.SecondsLowercase);

            var elapsedFormatList = new List<string>();

            // Each part is the component, not the total: 1 day 2 h 0 min 5 s yields only day, hour
            // and second parts.
            if (timeElapsed.Days > 0) 
                elapsedFormatList.Add(string.Format(Resources.DaySpanFormatString, GetPluralization(timeElapsed.Days, Resources.DayLowercase, Resources.DaysLowercase)));

            if (timeElapsed.Hours > 0)
                elapsedFormatList.Add(string.Format(Resources.HourSpanFormatString, GetPluralization(timeElapsed.Hours, Resources.HourLowercase, Resources.HoursLowercase)));

            if (timeElapsed.Minutes > 0)
                elapsedFormatList.Add(string.Format(Resources.MinuteSpanFormatString, GetPluralization(timeElapsed.Minutes, Resources.MinuteLowercase, Resources.MinutesLowercase)));

            if (timeElapsed.Seconds > 0)
                elapsedFormatList.Add(string.Format(Resources.SecondSpanFormatString, GetPluralization(timeElapsed.Seconds, Resources.SecondLowercase, Resources.SecondsLowercase)));
                        
            if (timeElapsed.Milliseconds > 0)
                elapsedFormatList.Add(string.Format(Resources.MillisecondSpanFormatString, GetPluralization(timeElapsed.Milliseconds, Resources.MillisecondLowercase, Resources.MillisecondsLowercase)));

            string testDuration = string.Join(" ", elapsedFormatList);
            testDuration = testDuration.Replace(":  :", " ");
            // The joined text is a custom TimeSpan format, so the resource strings must hold valid
            // specifiers with literal text escaped, or this throws FormatException. A negative
            // span or one under a millisecond adds no parts, and the empty format gives the
            // constant "c" form.
            return timeElapsed.ToString(testDuration);
        }

        /// <summary>
        /// ConvertBack is not supported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns either the singular value or the plural value based on the number given
        /// </summary>
        /// <param name="number"></param>
        /// <param name="singular"></param>
        /// <param name="plural"></param>
        /// <returns></returns>
        private string GetPluralization(int number, string singular, string plural)
        {
            // Only exactly 1 takes the singular; 0 never reaches here.
            return number == 1 ? singular : plural;
        }        
    }
}
