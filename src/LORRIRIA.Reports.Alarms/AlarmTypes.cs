using System;

namespace LORRIRIA.Reports.Alarms
{
    /// <summary>
    /// The alarm limits a reading has met.
    /// </summary>
    [Flags]
    public enum AlarmTypes
    {
        None = 0,
        High = 1,
        Low = 2,
    }
}
