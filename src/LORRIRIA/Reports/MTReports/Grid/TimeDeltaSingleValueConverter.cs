using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter to convert a DateTime to a string representation of the time difference between one from a TimeDeltaSyncObject
    /// </summary>
    public sealed class TimeDeltaSingleValueConverter : IValueConverter
    {
        private static readonly TimeDeltaSingleValueConverter instance = new TimeDeltaSingleValueConverter();

        /// <summary>
        /// Static instance of the TimeDeltaConverter
        /// </summary>
        public static TimeDeltaSingleValueConverter Instance => instance;

        /// <summary>
        /// Converts a DateTime into the time different from another given in the TimeDeltaSyncObject
        /// </summary>

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null and any value that is not a DateTime give null, so the target shows nothing
            // until a time is bound.
            if (!(value is DateTime))
                return null;

            var time = (DateTime)value;
            // The reference object arrives as the ConverterParameter, which is not itself bound,
            // so the text is recomputed only when the bound DateTime changes. TimeDeltaConverter
            // takes it as a bound value instead.
            var syncObj = parameter as Reports.Grid.TimeDeltaSyncObject;
            return syncObj.GetTimeSpanString(time);
        }

        /// <summary>
        /// ConvertBack is not supported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
