using System;
using System.Windows.Data;
using System.Globalization;
using VelleNix;
using VelleNix.Configuration;

namespace LORRIRIA.Device_Properties_UI
{
    #region BootCountConverter

    /// <summary>
    /// Converts the Device to a <see cref="int"/>
    /// </summary>
    [ValueConversion(typeof(Device), typeof(int))]
    public sealed class BootCountConverter : IValueConverter
    {
        /// <summary>
        /// The singleton instance, created on first use
        /// </summary>
        private static BootCountConverter instance;

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static BootCountConverter Instance
        {
            get
            {
                // Created on first access; afterwards the same instance is returned.
                if (instance == null)
                {
                    instance = new BootCountConverter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Convert from Device to <see cref="int"/>
        /// </summary>
        /// <param name="value">From type</param>
        /// <param name="targetType">To type</param>
        /// <param name="parameter">Converter params</param>
        /// <param name="culture">Current Culture</param>
        /// <returns>Resulting value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Device device = value as Device;

            if (device != null)
            {
                // The "as" cast gives null when the entry is not a BootCountConfigParameter, which
                // leads to the 0 fallback.
                BootCountConfigParameter bootCountConfigParameter = device.ConfigParameters[ConfigTypes.BootCountConfigParameter] as BootCountConfigParameter;

                if (bootCountConfigParameter != null)
                {
                    return bootCountConfigParameter.BootCounts;
                }
            }

            // A null value, a value that is not a Device, or a missing parameter all show as 0.
            return 0;
        }

        /// <summary>
        /// Convert back is not supported
        /// </summary>
        /// <param name="value">The now type</param>
        /// <param name="targetType">The expected type</param>
        /// <param name="parameter">Converter params</param>
        /// <param name="culture">The current culture</param>
        /// <returns>Returns not supported exception</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A target type other than Device gets InvalidOperationException. A Device target
            // still gets NotSupportedException, so ConvertBack never succeeds.
            if (targetType != typeof(Device))
                throw new InvalidOperationException(Properties.ExceptionsRes.TheTargetMustBeOfTypeDevice);

            throw new NotSupportedException();
        }
    }

    #endregion BootCountConverter
}
