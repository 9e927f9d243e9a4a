/*
 * Turns a device's alarm settings into printable grid subsections. For each channel, in order, it
 * adds three subsections. The first carries the channel heading and alarm status. The second
 * carries the high and low setpoints, converted to the preferred display unit. The third carries
 * the alarm delay and, if the device supports it, the cumulative-delay flag. A device with two
 * channels therefore yields six subsections, and one with no channels yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LORRIRIA.Reports;
using ME = VelleNix.Device;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing.DeviceProperties
{
    /// <summary>
    /// Represents a <see cref="GridListSection"/> specific to a device with 1 alarm channel.
    /// </summary>
    public class BoardWAlarmDeviceGridListSection : StandardAlarmDeviceGridListSection
    {
        /// <summary>
        /// Gets the subsections within this GridListSection.
        /// </summary>
        /// <param name="source">The source device.</param>
        /// <returns>The collection of GridListSubsections</returns>
        public override IEnumerable<GridListSubsection> GetSubsections(VelleNix.Device source)
        {
            List<GridListSubsection> subsections = new List<GridListSubsection>();

            // Iterate through the device's channels
            int i = 1;
            // i starts at 1 and is post-incremented, so the first channel gets heading number 1,
            // the second 2, and so on.
            foreach (var channel in source.Channels)
            {
                GridListSubsection subsectionChA = new GridListSubsection();
                subsectionChA.Heading = channel.ToHeadingFormat(i++);

                var ams = channel.AlarmSettings;
                AlarmStatusEntry alarmStatusEntry = new AlarmStatusEntry();
                // The status subsection holds exactly one entry, whether the channel's alarm is
                // active.
                subsectionChA.Entries = new GridListEntry[] { alarmStatusEntry.GenerateEntry(DevicePropertiesAlarmRes.AlarmStatus, ams.Status.IsActive) };

                subsections.Add(subsectionChA);

                GridListSubsection subsectionA = new GridListSubsection();

                List<GridListEntry> subsectionAEntries = new List<GridListEntry>();
                // The unit label is resolved from the channel and the device's engineering-unit
                // status. It labels both setpoints below, so they must be converted with the same
                // inputs.
                string prefUnit = UnitToPrefUnitLabelConverter.Instance.Convert(new object[] { channel, source.EngineeringUnitStatus }, typeof(string), true, System.Globalization.CultureInfo.CurrentCulture) as string;

                UnitConverter unitConverter = new UnitConverter();

                ChannelSetpointEntry highSetpointEntry = new ChannelSetpointEntry();
                // The raw setpoint is converted using the channel, the reading interval in seconds
                // and the engineering-unit status. The cast to double requires the converter to
                // return a boxed double, otherwise it throws InvalidCastException. The enabled
                // flag is passed so the entry can show whether this limit is on.
                double highSetpoint = (double)unitConverter.Convert(new object[] { ams.AlarmSetpoint.High, channel, source.ReadingRate.Seconds, source.EngineeringUnitStatus }, typeof(double), true, System.Globalization.CultureInfo.CurrentCulture);
                subsectionAEntries.Add(highSetpointEntry.GenerateEntry(Resources.HighSetpointColon, highSetpoint, prefUnit, ams.Status.IsHighAlarmEnabled));

                ChannelSetpointEntry lowSetpointEntry = new ChannelSetpointEntry();
                // Same conversion as the high setpoint, paired with the low-alarm enabled flag.
                double lowSetpoint = (double)unitConverter.Convert(new object[] { ams.AlarmSetpoint.Low, channel, source.ReadingRate.Seconds, source.EngineeringUnitStatus }, typeof(double), true, System.Globalization.CultureInfo.CurrentCulture);
                subsectionAEntries.Add(lowSetpointEntry.GenerateEntry(Resources.LowSetpointColon, lowSetpoint, prefUnit, ams.Status.IsLowAlarmEnabled));

                subsectionA.Entries = subsectionAEntries;

                subsections.Add(subsectionA);

                GridListSubsection subsectionChAo = new GridListSubsection();
                List<GridListEntry> subsectionChAoEntries = new List<GridListEntry>();

                DelayEntry delayEntry = new DelayEntry();
                subsectionChAoEntries.Add(delayEntry.GenerateEntry(ams.Delay));

                // The cumulative-delay entry is printed only for devices whose alarm features
                // report it, so this subsection has one or two entries.
                if (source.Features.AlarmFeatures.HasCumulativeAlarmDelay)
                {
                    UseCumAlarmEntry cumulativeDelayEntry = new UseCumAlarmEntry();
                    subsectionChAoEntries.Add(cumulativeDelayEntry.GenerateEntry(DevicePropertiesAlarmRes.UseCumulativeAlarmDelayColon, ams.Status.IsCumulativeDelayEnabled));
                }

                subsectionChAo.Entries = subsectionChAoEntries;

                subsections.Add(subsectionChAo);
            }

            // Subsections come back in channel order, three per channel.
            return subsections;
        }
    }
}
