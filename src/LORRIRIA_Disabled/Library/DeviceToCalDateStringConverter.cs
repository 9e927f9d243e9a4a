/*
 * Formats a device's last calibration date. It shows "---" when there is no device or the device
 * needs no calibration. It shows Never when the date, in UTC, equals MTEPOCH or MinValueUTC.
 * Otherwise it shows a short date.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using MTCommon.Extensions;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    internal sealed class DeviceToCalDateStringConverter : IValueConverter
    {
        private static readonly DeviceToCalDateStringConverter _instance =
            new DeviceToCalDateStringConverter();
        public static DeviceToCalDateStringConverter Instance
        {
            get { return _instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "---";

            // A value that is not a Device causes an InvalidCastException here.
            Device dev = (Device)value;
            if (!dev.Features.RequiresCalibration)
                return "---";

            DateTime calDate = dev.CalibrationDate;

            // Both values are tested for exact equality after UTC conversion, so only those two
            // values count as never.
            if (calDate.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || calDate.ToUniversalTime() == DateTimeExtensions.MinValueUTC)
                return Resources.Never;

            // The date is formatted as stored, with no local-time conversion.
            return calDate.ToString(Helpers.GetShortDateFormat());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
