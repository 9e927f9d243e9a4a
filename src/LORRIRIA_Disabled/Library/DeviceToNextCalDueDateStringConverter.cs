/*
 * Shows when a device's next calibration is due: one year after its calibration date, or Required
 * when the date equals MTEPOCH. It shows "---" when there is no device or the device needs no
 * calibration.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using LORRIRIA.Properties; 

namespace LORRIRIA
{
	/// <summary>
	/// Converts a device to the date string of its next calibration
	/// </summary>
    internal sealed class DeviceToNextCalDueDateStringConverter : IValueConverter
    {
        private static readonly DeviceToNextCalDueDateStringConverter _instance =
            new DeviceToNextCalDueDateStringConverter();
        public static DeviceToNextCalDueDateStringConverter Instance
        {
            get { return _instance; }
        }

        public object Convert(object value, Type targetType, 
			object parameter, CultureInfo culture)
        {
            if (value == null)
                return "---";

            // A value that is not a Device causes an InvalidCastException here.
            Device dev = (Device)value;
            if (!dev.Features.RequiresCalibration)
                return "---";

            DateTime date = dev.CalibrationDate;

            // The raw date is compared without ToUniversalTime, so only a value exactly equal to
            // MTEPOCH gives Required.
            if (date == VelleNix.Extensions.MTEPOCH)
                return Resources.Required;

            // AddYears keeps the month and day, except that 29 February becomes 28 February.
            return date.AddYears(1).ToString(Helpers.GetShortDateFormat());
        }

        public object ConvertBack(object value, Type targetType, 
			object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
