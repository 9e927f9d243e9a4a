using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Prints whether a channel's alarm has gone off.
    /// </summary>
    internal class AlarmStatusEntry : ILabeledGridListEntryGenerator<bool>
    {
        public GridListEntry GenerateEntry(string label, bool isActive)
        {
            return new GridListEntry { Name = label, Value = isActive ? Resources.Active : Resources.Off };
        }
    }

    /// <summary>
    /// Prints whether a channel's alarm delay is cumulative.
    /// </summary>
    internal class UseCumAlarmEntry : ILabeledGridListEntryGenerator<bool>
    {
        public GridListEntry GenerateEntry(string label, bool isEnabled)
        {
            return new GridListEntry { Name = label, Value = isEnabled ? Resources.Yes : Resources.No };
        }
    }
}
