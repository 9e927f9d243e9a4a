using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using LORRIRIA.Properties;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>
    /// Produces text describing the readings, triggers and wraps of a device
    /// </summary>
    internal sealed class DeviceReadingsDescriptionConverter : IMultiValueConverter
    {
        private static readonly DeviceReadingsDescriptionConverter _instance =
            new DeviceReadingsDescriptionConverter();
        public static DeviceReadingsDescriptionConverter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns the description string, or null when there is no device of our own
        /// </summary>
        /// <param name="values">The Device.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">True to include wraps (the default).</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 0)
                return null;

            var device = values[0] as Device;
            // A missing device, or one for which IsMine is false, gets no text.
            if (null == device || !device.IsMine())
                return null;

            bool includeWraps;
            // A missing parameter, or any text other than "true" or "false" in any case, leaves
            // wraps included.
            if (!bool.TryParse(parameter != null ? parameter.ToString() : null, out includeWraps))
                includeWraps = true;

            string retval; //the main string for readings and triggers
            var strList = new List<string>();

            //get the reading and trigger counts
            int readings = device.Readings;
            int triggerCount = device.TriggerCount;
            int wraps = device.Wraps;
            string triggerStr = (triggerCount == 1
                                    ? string.Format(Properties.Resources.TriggerNumFormat, triggerCount)
                                        //15|1 Trigger
                                    : string.Format(Properties.Resources.TriggersNumFormat, triggerCount)); //15|(x)_Triggers
            string wrapsStr = wraps == 1
                                ? Properties.Resources.WrapSingle //"↺"
                                : string.Format(Properties.Resources.WrapsMultiFormat, wraps); //15|↺x

            // If the trigger type shows no count, the reading count leads and triggers, if any, go
            // in brackets. Otherwise the trigger text replaces the reading count.
            if (!device.Features.TriggerFeatures.HasTrigger
                || !device.Features.TriggerFeatures.TriggerType.DisplaysTriggerCount())
            {
                retval = readings.ToString();
                if (triggerCount > 0)
                    strList.Add(triggerStr);
            }
            else
            {
                retval = triggerStr;
            }
            // Wraps are added last, and only when requested and at least one has occurred.
            if (includeWraps && wraps > 0)
                strList.Add(wrapsStr);

            if (strList.ListAny())
            {
                // The separator comes from the localization engine's culture, not from the culture
                // passed in. With "," the result reads as readings, then " (triggers, wraps)".
                var separator = LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ";
                retval += " (" + string.Join(separator, strList) + ")"; //15|y_Rdgs_↺z
            }

            return retval;
        }
        public object[] ConvertBack(object value, System.Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
