using System;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Prints an alarm setpoint with its unit, or that it is off.
    /// </summary>
    internal class ChannelSetpointEntry : ILabeledGridListEntryGenerator<double, string, bool>
    {
        public GridListEntry GenerateEntry(string label, double setpoint, string unit, bool isEnabled)
        {
            return new GridListEntry { Name = label, Value = isEnabled ? setpoint + " " + unit : Resources.Off };
        }
    }

    /// <summary>
    /// Prints an alarm delay.
    /// </summary>
    internal class DelayEntry : IGridListEntryGenerator<TimeSpan>
    {
        public GridListEntry GenerateEntry(TimeSpan delay)
        {
            return new GridListEntry { Name = Resources.DelayColon, Value = delay.ToString() };
        }
    }
}
