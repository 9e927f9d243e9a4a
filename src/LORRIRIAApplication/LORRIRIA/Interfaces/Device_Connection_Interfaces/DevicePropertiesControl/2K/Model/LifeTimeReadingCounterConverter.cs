using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converts a <see cref="VelleNix.Device" /> into an integer that represents how many readings the device has taken. 
    /// </summary>
    [ValueConversion(typeof(VelleNix.Device), typeof(int))]
    public sealed class LifeTimeReadingCounterConverter : IValueConverter
    {
        /// <summary>
        /// The local instance.
        /// </summary>
        private static LifeTimeReadingCounterConverter instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static LifeTimeReadingCounterConverter Instance
        {
            // Creates one shared converter on first access, so every binding that uses Instance
            // gets the same object.
            get
            {
                if (instance == null)
                {
                    instance = new LifeTimeReadingCounterConverter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns an <see cref="int" /> that indicates how many readings the device has taken.
        /// </summary>
        /// <param name="value">The given VelleNix device.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns><see cref="int"/> representing how many readings the device has taken.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Falls back to 0 readings when the value is not a Device or the counter is not a
            // TotalMeasurementsConfigParameter, so the target never receives null.
            Device dev = value as Device;
            if (dev != null)
            {
                TotalMeasurementsConfigParameter lifeTimeReadingCount = dev.ConfigParameters[ConfigTypes.TotalMeasurementsLifeTimeCounter] as TotalMeasurementsConfigParameter;
                if (lifeTimeReadingCount != null)
                    return lifeTimeReadingCount.TotalMeasurements;
            }
            return 0;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Throws <see cref="NotSupportedException"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back to Device and converting back to any other type both throw, but with
            // different exceptions so the message shows which case was hit.
            if (targetType != typeof(Device))
                throw new InvalidOperationException(ExceptionsRes.TheTargetMustBeOfTypeDevice);
            else
                throw new NotSupportedException();
        }
    }
}
