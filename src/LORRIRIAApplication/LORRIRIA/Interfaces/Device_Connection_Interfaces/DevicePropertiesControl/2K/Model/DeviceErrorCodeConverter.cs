using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converts a <see cref="VelleNix.Device" /> into a string that represents the current device error codes.
    /// </summary>
    [ValueConversion(typeof(Device), typeof(string))]
    public sealed class DeviceErrorCodeConverter : IValueConverter
    {
        /// <summary>
        /// The local instance.
        /// </summary>
        private static DeviceErrorCodeConverter instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static DeviceErrorCodeConverter Instance
        {
            // Creates one shared converter on first access, so every binding that uses Instance
            // gets the same object.
            get
            {
                if (instance == null)
                {
                    instance = new DeviceErrorCodeConverter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns the string of a <see cref="VelleNix.Device"/> that indicates the current device error codes.
        /// </summary>
        /// <param name="value">The given VelleNix device.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Status message in the form of a string.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The target type is checked before the value. A binding to a non-string property
            // throws even when the value is null or not a Device.
            if (targetType != typeof(string))
                throw new InvalidOperationException(ExceptionsRes.TheTargetMustBeOfTypeString);
            
            Device dev = value as Device;
            if (dev != null)
            {
                // The as cast means a parameter stored under EnhancedErrorCode with another type
                // falls through to the empty string instead of throwing.
                EnhancedErrorCodeConfigParameter enhancedErrorCodeConfigParameter = dev.ConfigParameters[ConfigTypes.EnhancedErrorCode] as EnhancedErrorCodeConfigParameter;
                if (enhancedErrorCodeConfigParameter != null)
                    return enhancedErrorCodeConfigParameter.ToString();
            }
            return string.Empty;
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
