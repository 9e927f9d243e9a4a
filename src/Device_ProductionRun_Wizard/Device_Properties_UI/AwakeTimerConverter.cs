using System;
using System.Windows.Data;
using System.Globalization;
using VelleNix;
using VelleNix.Configuration;

namespace LORRIRIA.Device_Properties_UI
{
    #region AwakeTimerConverter

    /// <summary>
    /// Converts the Device to a <see cref="TimeSpan"/>
    /// </summary>
    [ValueConversion(typeof(Device), typeof(TimeSpan))]
    public sealed class AwakeTimerConverter : IValueConverter
    {
        /// <summary>
        /// The singleton instance, created on first use
        /// </summary>
        private static AwakeTimerConverter instance;

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static AwakeTimerConverter Instance
        {
            get
            {
                // Created on first access; afterwards the same instance is returned.
                if (instance == null)
                {
                    instance = new AwakeTimerConverter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Convert from Device to <see cref="TimeSpan"/>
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
                // The "as" cast gives null when the entry is not an AwakeTimeConfigParameter,
                // which leads to the TimeSpan.Zero fallback.
                AwakeTimeConfigParameter awakeTimeConfigParameter = device.ConfigParameters[ConfigTypes.AwakeTime] as AwakeTimeConfigParameter;
                
                if (awakeTimeConfigParameter != null)
                {
                    return awakeTimeConfigParameter.AwakeTime;
                }
            }

            // A null value, a value that is not a Device, or a missing parameter all show as zero.
            return TimeSpan.Zero;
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

    #endregion AwakeTimerConverter
}
