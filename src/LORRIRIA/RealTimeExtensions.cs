/*
 * Turns a device's per-channel alarm settings into alarm conditions and tests readings against
 * them. GetEnabledAlarmConditions walks the channels and builds up to two conditions per channel,
 * one for the high setpoint and one for the low, each carrying the channel index, the delay in
 * whole seconds and a unit. HasReachedAlarmThreshold then compares a single value with one such
 * condition's Reading.
 */
using System.Collections.Generic;

namespace LORRIRIA
{
    /// <summary>
    /// Extension methods for the real time monitoring.
    /// </summary>
    public static class RealTimeExtensions
    {
        /// <summary>
        /// Get all alarm conditions that are present and enabled on device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns></returns>
        public static IEnumerable<Alarming.AlarmCondition> GetEnabledAlarmConditions(this VelleNix.Device device)
        {
            var conditions = new List<Alarming.AlarmCondition>();
            // The loop index becomes ConditionIndex, so each condition points back to its channel
            // by position in device.Channels.
            for (int i = 0; i < device.Channels.Count; i++)
            {
                var channel = device.Channels[i];
                // Channels with no alarm settings add nothing, and a device with no channels
                // returns an empty list.
                if (channel.AlarmSettings != null)
                {
                    // The high and low checks are independent, so a channel with both enabled
                    // yields two conditions, high before low.
                    if (channel.AlarmSettings.Status.IsHighAlarmEnabled)
                    {
                        // Casting Delay.TotalSeconds to int truncates: a 90.7 second delay gives
                        // Amount 90. Unit follows UsesDisplayUnit, otherwise the sensor unit is
                        // used.
                        var cond = new Alarming.AlarmCondition()
                        {
                            ConditionDevice = new Alarming.ConditionDevice(device),
                            ConditionIndex = i,
                            Interval = Alarming.AlarmRuleThresholdInterval.Seconds,
                            Amount = (int)channel.AlarmSettings.Delay.TotalSeconds,
                            Threshold = Alarming.AlarmRuleThreshold.Above,                        
                            Unit = channel.AlarmSettingsConfigParameter.UsesDisplayUnit ? channel.DisplayUnit : channel.SensorUnit,                            
                            Reading = channel.AlarmSettings.AlarmSetpoint.High
                        };
                        conditions.Add(cond);
                    }
                    if (channel.AlarmSettings.Status.IsLowAlarmEnabled)
                    {
                        var cond = new Alarming.AlarmCondition()
                        {
                            ConditionDevice = new Alarming.ConditionDevice(device),
                            ConditionIndex = i,
                            Interval = Alarming.AlarmRuleThresholdInterval.Seconds,
                            Amount = (int)channel.AlarmSettings.Delay.TotalSeconds,
                            Threshold = Alarming.AlarmRuleThreshold.Below,                            
                            Unit = channel.AlarmSettingsConfigParameter.UsesDisplayUnit ? channel.DisplayUnit : channel.SensorUnit,
                            Reading = channel.AlarmSettings.AlarmSetpoint.Low
                        };
                        conditions.Add(cond);
                    }
                }
            }

            return conditions;
        }

        /// <summary>
        /// Checks a double value against an alarm condition's thresholds.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="condition">The condition.</param>
        /// <returns></returns>
        public static bool HasReachedAlarmThreshold(this double value, Alarming.AlarmCondition condition)
        {
            var reached = false;
            // Any threshold other than Above or Below leaves reached false.
            switch (condition.Threshold)
            {
                case Alarming.AlarmRuleThreshold.Above:
                    // The comparison is inclusive: with Reading 30, a value of 30 counts as
                    // reached.
                    reached = value >= condition.Reading;
                    break;
                case Alarming.AlarmRuleThreshold.Below:
                    // Also inclusive, so a value equal to the low setpoint counts as reached.
                    reached = value <= condition.Reading;
                    break;
            }

            return reached;
        }
    }
}
