using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter for Shock Trigger Features
    /// </summary>
    internal sealed class ShockTriggerDisableAllToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Creates a singleton of the <see cref="ShockTriggerDisableAllToBoolConverter"/>
        /// </summary>
        private static readonly ShockTriggerDisableAllToBoolConverter instance = new ShockTriggerDisableAllToBoolConverter();

        /// <summary>
        /// Gets an instance of the <see cref="ShockTriggerDisableAllToBoolConverter"/>
        /// </summary>
        public static ShockTriggerDisableAllToBoolConverter Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Converts a source value to a value that the binding engine can use.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A converted value of true or false.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a Device.TriggerFeatures instance. The result is true only when
            // its TriggerType is Disabled, and any other trigger type gives false.
            return (value as VelleNix.Device.TriggerFeatures).TriggerType == VelleNix.Device.DeviceTriggerType.Disabled;
        }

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
            throw new NotImplementedException();
        }
    } // Class ShockTriggerDisableAllToBoolConverter
} // Namespace LORRIRIA
