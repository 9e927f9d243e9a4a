using System;
using MTCommon;

namespace LORRIRIA
{
    /// <summary>
    /// The device properties used when searching for devices. These are FLAGS.
    /// </summary>
    [Flags]
    public enum DeviceSearchOptions
    {
        /// <summary>
        /// No preference
        /// </summary>
        [LocalizableDescription("NoPreference", typeof(LORRIRIA.Properties.Resources))]
        None = 0,

        /// <summary>
        /// Search by device identification
        /// </summary>
        [LocalizableDescription("DeviceID", typeof(LORRIRIA.Properties.Resources))]
        ID = 1,

        /// <summary>
        /// Search by serial number
        /// </summary>
        [LocalizableDescription("SerialNo", typeof(LORRIRIA.Properties.Resources))]
        Serial = 2,

        /// <summary>
        /// Search by model
        /// </summary>
        [LocalizableDescription("Model", typeof(LORRIRIA.Properties.Resources))]
        Type = 4
    }

    /// <summary>
    /// The kinds of dialogs that can be requested.
    /// </summary>
    public enum DialogType
    {
        AlarmRules = 0,
        RealtimeStart = 1,
        /// <summary>
        /// Manager shares the value 0 with AlarmRules, so the two cannot be told apart at runtime,
        /// and ToString of 0 may return either name.
        /// </summary>
        Manager = AlarmRules
    }

    /// <summary>
    /// The buttons of a device display, by their button code.
    /// </summary>
    public enum LCDButton
    {
        /// <summary>
        /// Each value is a distinct bit of the button code and does not follow display order.
        /// Changing a value breaks its match with that code.
        /// </summary>
        F1 = 32,
        F2 = 16,
        F3 = 1,
        F4 = 2,
        Up = 64,
        Down = 128,
        OK = 8,
        Escape = 4
    }

    /// <summary>
    /// The interval of a pulse.
    /// </summary>
    public enum PulseInterval
    {
        [LocalizableDescription("None", typeof(LORRIRIA.Properties.Resources))]
        None = 0,

        /// <summary>
        /// Unspecified and PerPulse are aliases of None (0) and have no description of their own,
        /// so a 0 is always shown as None.
        /// </summary>
        Unspecified = None,

        PerPulse = None,

        [LocalizableDescription("Second", typeof(LORRIRIA.Properties.Resources))]
        Second = 1,

        [LocalizableDescription("Minute", typeof(LORRIRIA.Properties.Resources))]
        Minute = 2,

        [LocalizableDescription("Hour", typeof(LORRIRIA.Properties.Resources))]
        Hour = 3,

        [LocalizableDescription("Day", typeof(LORRIRIA.Properties.Resources))]
        Day = 4
    }

    /// <summary>
    /// The report properties used when searching for reports. These are FLAGS.
    /// </summary>
    [Flags]
    public enum ReportSearchOptions
    {
        /// <summary>
        /// Since None is 0, HasFlag(None) is true for every value. Test for no flags by comparing
        /// with None instead.
        /// </summary>
        [LocalizableDescription("NoPreference", typeof(LORRIRIA.Properties.Resources))]
        None = 0,

        [LocalizableDescription("Title", typeof(LORRIRIA.Properties.Resources))]
        Title = 1,

        [LocalizableDescription("Comment", typeof(LORRIRIA.Properties.Resources))]
        Comment = 2
    }

    /// <summary>
    /// Where (or whether) data is saved.
    /// </summary>
    public enum SaveDecision
    {
        NoSave = 0,
        SaveToDB = 1,
        SaveToFile = 2
    }

    /// <summary>
    /// When a search is run.
    /// </summary>
    public enum SearchMode
    {
        Instant = 0,
        Delayed = 1
    }
}
