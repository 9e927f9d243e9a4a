using System;

namespace LORRIRIA
{
    /// <summary>
    /// Holds a time-stamped text entry with an associated number.
    /// </summary>
    internal struct TimestampedEntry
    {
        /// <summary>
        /// As a struct, a default value holds DateTime.MinValue, null text and zero.
        /// </summary>
        private DateTime _timestamp;
        private string _text;
        private int _number;
    }
}
