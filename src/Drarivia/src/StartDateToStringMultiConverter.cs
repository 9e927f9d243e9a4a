using System;
using VelleNix;
using System.Windows.Data;

namespace LORRIRIA
{

    /// <summary>
    /// A converter for the Device Start Date.
    /// </summary>
    public sealed class StartDateToStringMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Creates a singleton of the <see cref="StartDateToStringMultiConverter"/>
        /// </summary>
        private static readonly StartDateToStringMultiConverter instance = new StartDateToStringMultiConverter();

        /// <summary>
        /// Gets an instance of the <see cref="StartDateToStringMultiConverter"/>
        /// </summary>
        public static StartDateToStringMultiConverter Instance
        {
            get
            {
                return instance;
            }
        } //Instance

        /// <summary>
        /// Converts a source value to a value that the binding engine can use.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] must be the Device and values[1] the start date. With fewer entries the
            // text is empty.
            if (values.Length < 2)
                return string.Empty;

            // Because the date is a separate binding, the text recomputes whenever the start date
            // changes, not only when the device changes.
            Device device = values[0] as Device;

            //Either Device or Start Date is null, return empty string
            if (device == null || !(values[1] is DateTime))
            {
                return string.Empty;
            }

            // This cast cannot fail, because the type was checked above. UnsetValue or a null date
            // has already returned empty.
            var date = (DateTime)values[1];

            // An Unspecified date pauses only when a debugger is attached. ToUniversalTime treats
            // such a date as local, which can shift it away from the sentinels below.
            if (date.Kind == DateTimeKind.Unspecified && System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }

            // Either sentinel means no start date. The result is Unknown only for an enabled
            // Standard or StandardMindsConfig push button; otherwise it is Never.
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
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported, because writing back throws.
            throw new System.NotImplementedException();
        } //ConvertBack
    } //StartDateToStringMultiConverter
} //LORRIRIA
