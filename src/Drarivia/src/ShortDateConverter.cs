using System;
using System.Windows.Data;
using MTCommon.Extensions;

namespace LORRIRIA
{
    /// <summary>
    /// A short converter for the datetime in devices.
    /// </summary>
	public sealed class ShortDateConverter : IValueConverter
    {   
        /// <summary>
        /// Creates a singleton of the <see cref="ShortDateConverter"/>
        /// </summary>
        private static readonly ShortDateConverter instance = new ShortDateConverter();

        /// <summary>
        /// Gets an instance of the <see cref="ShortDateConverter"/>
        /// </summary>
        public static ShortDateConverter Instance
        {
            get
            {
                return instance;
            }
        } //Instance

        /// <summary>
        /// Converts a source value to a value that the binding engine can use.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed long, since unboxing any other type throws
            // InvalidCastException.
            var vDateDate = ((long)value).FromUTCBinary();

            // A stored date on 1 Jan 2000, at any time of day, displays as Never. It is tested
            // before ToLocalTime, so a time-zone shift cannot move it off that day.
            if ((vDateDate.Day == 1) && (vDateDate.Month == 1) && (vDateDate.Year == 2000))
                return (Properties.Resources.Never);

            // Only the date is shown, converted to local time, in the helper's short format.
            return vDateDate.ToLocalTime().ToString(Helpers.GetShortDateFormat());
        } //Convert

        /// <summary>
        /// Converts a binding target value to the source binding value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A reversed converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value passes back unchanged.
            return value;
        } //ConvertBack
    } //ShortDateConverter
} //LORRIRIA
