using System.Xaml;
using System.Windows.Markup;
using System.ComponentModel;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Chooses whether the alarm action runs only the first time or on a custom schedule.
    /// </summary>
    public enum AlarmActionFrequency
    {
        FirstTime,
        Custom
    }

    public enum AlarmRuleAction
    {
        /// <summary>
        /// These descriptions are fixed text from System.ComponentModel.DescriptionAttribute,
        /// unlike the resource-based descriptions on AlarmRuleThreshold below.
        /// </summary>
        [System.ComponentModel.Description("Show on-screen notification")]
        Popup,

        [System.ComponentModel.Description("Send email or text")]
        EmailText,

        [System.ComponentModel.Description("Run program")]
        Execute,

        [System.ComponentModel.Description("Ignore further alarm rules")]
        IgnoreFurtherRules,

        [System.ComponentModel.Description("No action")]
        None,
    }

    /// <summary>
    /// Represents the interval to which the "temperature" measured by the device's sensors should adhere or not.
    /// </summary>
    public enum AlarmRuleThreshold
    {
        [MTCommon.LocalizableDescriptionAttribute("AboveLowercase", typeof(LORRIRIA.Properties.Resources))]
        Above,

        [MTCommon.LocalizableDescriptionAttribute("BelowLowercase", typeof(LORRIRIA.Properties.Resources))]
        Below,

        [MTCommon.LocalizableDescriptionAttribute("ChangesByLowercase", typeof(LORRIRIA.Properties.Resources))]
        ChangesBy,
    }

    /// <summary>
    /// Identifies the type of time units whereby the <see cref="AlarmRuleThreshold"/> is measured.
    /// </summary>
    public enum AlarmRuleThresholdInterval
    {
        Hours,
        Minutes,
        Seconds,
        /// <summary>
        /// Unlike the other members, Readings is a count rather than a unit of time.
        /// </summary>
        Readings
    }
}
