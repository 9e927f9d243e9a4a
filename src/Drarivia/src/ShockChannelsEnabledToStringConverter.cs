using System;
using System.Windows.Data;
using System.Linq;

namespace LORRIRIA
{
    /// <summary>
    /// Converter for Shock Trigger Features
    /// </summary>
    internal sealed class ShockChannelsEnabledToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Creates a singleton of the <see cref="ShockChannelsEnabledToBoolConverter"/>
        /// </summary>
        private static readonly ShockChannelsEnabledToBoolConverter instance = new ShockChannelsEnabledToBoolConverter();

        /// <summary>
        /// Gets an instance of the <see cref="ShockChannelsEnabledToBoolConverter"/>
        /// </summary>
        public static ShockChannelsEnabledToBoolConverter Instance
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
            // The as-cast yields null for anything that is not a Device, and the next check
            // handles that case.
            VelleNix.Device device = value as VelleNix.Device;

            if (device == null)
            {
                // UnsetValue makes the binding fall back to its FallbackValue, or to the property
                // default, instead of showing false.
                return System.Windows.DependencyProperty.UnsetValue;
            }
            else if (device.Features.HasConfigurableShockRecordingMode)
            {
                // True only if at least one Shock-unit channel is enabled. A device with no Shock
                // channels gives false.
                return device.Channels.Where(x => x.SensorUnit.Type == VelleNix.Units.UnitType.Shock).Any(x => x.Enabled);
            }
            else
            {
                // Without configurable shock recording mode, the result is false whatever the
                // channels' state.
                return false;
            }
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
    } // Class ShockChannelsEnabledToBoolConverter
} // Namespace LORRIRIA
