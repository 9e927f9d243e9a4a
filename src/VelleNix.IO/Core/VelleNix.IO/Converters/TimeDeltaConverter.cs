using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter to convert a DateTime to a string representation of the time difference between one from a TimeDeltaSyncObject
    /// </summary>
    public sealed class TimeDeltaConverter : IMultiValueConverter
    {
        private static readonly TimeDeltaConverter instance = new TimeDeltaConverter();

        /// <summary>
        /// Static instance of the TimeDeltaConverter
        /// </summary>
        public static TimeDeltaConverter Instance => instance;

        /// <summary>
        /// Converts a DateTime into the time different from another given in the TimeDeltaSyncObject
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] is the time and values[1] the TimeDeltaSyncObject, so the MultiBinding
            // needs both in that order. Unset values during loading fail these checks and give
            // null. Because the sync object is bound, rebinding it to another object reruns the
            // conversion.
            if (!(values[0] is DateTime))
                return null;

            var time = (DateTime)values[0];
            var syncObj = values[1] as Reports.Grid.TimeDeltaSyncObject;
            if (syncObj == null)
                return null;
            return syncObj.GetTimeSpanString(time);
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
    }
}
