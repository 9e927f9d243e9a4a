using MTCommon;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// The unit of time of a change over time; each value is its length in seconds.
    /// </summary>
    public enum Duration
    {
        [LocalizableDescription("Second", typeof(Properties.Resources))]
        Second = 1,
        [LocalizableDescription("Minute", typeof(Properties.Resources))]
        Minute = 60,
        [LocalizableDescription("Hour", typeof(Properties.Resources))]
        Hour = 3600,
        [LocalizableDescription("Day", typeof(Properties.Resources))]
        Day = 86400
    }
}
