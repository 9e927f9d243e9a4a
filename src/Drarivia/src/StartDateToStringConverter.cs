using System;
using System.Windows.Data;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// A converter for the Device Start Date.
    /// </summary>
	public sealed class StartDateToStringConverter : IValueConverter
    {
        /// <summary>
        /// Creates a singleton of the <see cref="StartDateToStringConverter"/>
        /// </summary>
        private static readonly StartDateToStringConverter instance = new StartDateToStringConverter();

        /// <summary>
        /// Gets an instance of the <see cref="StartDateToStringConverter"/>
        /// </summary>
        public static StartDateToStringConverter Instance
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
			// A null or non-Device value shows an empty string.
			Device device = value as Device;

            if (device == null)
            {
                return string.Empty;
            }
			
             var date = device.StartDate;

            // An Unspecified date pauses only when a debugger is attached. ToUniversalTime treats
            // such a date as local, which can shift it away from the sentinels below.
            if(date.Kind == DateTimeKind.Unspecified && System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }

            // Either sentinel means no start date is set. Both comparisons are made in UTC.
            if (date.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || date.ToUniversalTime() == MTCommon.Extensions.DateTimeExtensions.MinValueUTC)
            {
                // Unknown/Pending, Waiting Push Button Start
                if (device.Features.HasPushButtonStart && ((device.Features.PushbuttonType == Device.DevicePushbuttonType.Standard) || (device.Features.PushbuttonType == Device.DevicePushbuttonType.StandardMindsConfig)) && device.IsPushbuttonEnabled)
                    return Properties.Resources.Unknown;
                //Never, Push Button Disabled
                return Properties.Resources.Never;
            }
            // The date is printed as stored, without conversion, followed by the system time zone
            // abbreviation.
            return date.ToString(Helpers.GetDateTimeFormat()) + " " + VelleNix.MTTimeZone.GetSystemTimezoneAbbreviation();

        } //Convert

        /// <summary>
        /// Converts a binding target value to the source binding value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           // Only one-way bindings are supported, because writing back throws.
           throw new System.NotImplementedException();
        } //ConvertBack
    } //StartDateToStringConverter
} //LORRIRIA
