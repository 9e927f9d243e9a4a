/*
 * Binding converter that returns true when a trigger type does not show a trigger count; one
 * shared instance is exposed.
 */
using VelleNix;
using LORRIRIA.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    internal sealed partial class TriggerConverter : System.Windows.Data.IValueConverter
    {
        private static readonly TriggerConverter instance = new TriggerConverter();
        public static TriggerConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a TriggerFeatures; anything else makes the as-cast null and the
            // member access throws.
            return !(value as VelleNix.Device.TriggerFeatures).TriggerType.DisplaysTriggerCount();
        }
    }
}
