using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converts a <see cref="VelleNix.Device" /> into a <see cref="TimeSpan" /> that represents how many hours the device has been on. 
    /// </summary>
    [ValueConversion(typeof(Device), typeof(TimeSpan))]
    public sealed class LifeTimeCounterConverter : IValueConverter
    {
        /// <summary>
        /// The local instance.
        /// </summary>
        private static LifeTimeCounterConverter instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static LifeTimeCounterConverter Instance
        {
            // Creates one shared converter on first access, so every binding that uses Instance
            // gets the same object.
            get
            {
                if (instance == null)
                {
                    instance = new LifeTimeCounterConverter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns a <see cref="TimeSpan" /> that indicates how many hours the device has been on.
        /// </summary>
        /// <param name="value">The given VelleNix device.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns><see cref="TimeSpan"/> for how long the device has been on.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns TimeSpan.Zero instead of null when the value is not a Device or the uptime
            // parameter is not an UpTimeConfigParameter. The binding therefore always receives a
            // TimeSpan.
            Device dev = value as Device;
            if (dev != null)
            {
                UpTimeConfigParameter upTimeConfigParameter = dev.ConfigParameters[ConfigTypes.UpTimeCounter] as UpTimeConfigParameter;
                if (upTimeConfigParameter != null)
                    return upTimeConfigParameter.UpTime;
            }
            return TimeSpan.Zero;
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
