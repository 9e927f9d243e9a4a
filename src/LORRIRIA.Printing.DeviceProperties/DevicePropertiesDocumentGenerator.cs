/*
 * Supplies the sections that the grid-list base generator prints for each device. The settings
 * section always comes first, and the alarm section is added only when the device can alarm and
 * every channel has its alarm settings. The settings section builds a single subsection whose
 * entries print in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LORRIRIA.Properties;
using VelleNix;

namespace LORRIRIA.Printing.DeviceProperties
{
    /// <summary>
    /// Prints the properties of devices: each device's settings, then its alarms when it has them.
    /// </summary>
    public class DevicePropertiesDocumentGenerator : GridListDocumentGenerator<Device>
    {
        public DevicePropertiesDocumentGenerator(Rect printablePageArea, Func<Device, string> titleSelector)
            : base(printablePageArea, titleSelector)
        {
        }

        protected override IEnumerable<IGridListSection<Device>> GetSections(Device source)
        {
            yield return new SettingsSection();
            // All() is true for a device with no channels, so such a device still gets the alarm
            // section when its features report an alarm.
            if (source.Features.AlarmFeatures.HasAlarm && source.Channels.All(c => c.AlarmSettings != null))
            {
                yield return new BoardWAlarmDeviceGridListSection();
            }
        }

        private class SettingsSection : IGridListSection<Device>
        {
            public string Heading
            {
                get { return Resources.Device; }
            }

            public IEnumerable<GridListSubsection> GetSubsections(Device source)
            {
                // Entry order here is print order. The start and calibration dates pass the whole
                // device to the same converters the screen uses, with no parameter or culture.
                var entries = new List<GridListEntry>
                {
                    new GridListEntry { Name = Resources.DeviceIDColon, Value = source.ID },
                    new GridListEntry { Name = Resources.SerialNumberColon, Value = source.SerialNumber },
                    new GridListEntry { Name = Resources.ModelColon, Value = source.Name },
                    new GridListEntry { Name = Resources.StatusColon, Value = source.Status },
                    new GridListEntry { Name = Resources.ReadingIntervalColon, Value = source.ReadingRate.ToString() },
                    new GridListEntry { Name = Resources.StartDateColon, Value = (string)StartDateToStringConverter.Instance.Convert(source, typeof(string), null, null) }, // as the device list shows it
                    new GridListEntry { Name = Resources.LastCalibrationColon, Value = (string)DeviceToCalDateStringConverter.Instance.Convert(source, typeof(string), null, null) },
                };
                // One unnamed subsection holds every entry.
                return new[] { new GridListSubsection { Entries = entries } };
            }
        }
    }
}
