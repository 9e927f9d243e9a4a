/*
 * Maps trigger features to Visibility, showing the element when there is no trigger or the trigger
 * type shows no count. This is the inverse of TriggerTypeToVisConverter.
 */
using VelleNix;
using System;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    internal sealed partial class TriggerTypeToOppositeVisConverter : System.Windows.Data.IValueConverter
    {
        private static readonly TriggerTypeToOppositeVisConverter instance = new TriggerTypeToOppositeVisConverter();
        public static TriggerTypeToOppositeVisConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            VelleNix.Device.TriggerFeatures trigFeatures = value as VelleNix.Device.TriggerFeatures;
            // HasTrigger is checked first, so a device without a trigger counts as Visible
            // whatever its trigger type.
            return (!trigFeatures.HasTrigger || !trigFeatures.TriggerType.DisplaysTriggerCount()) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
