// Stand-in for the maker's VelleNix device SDK: what a logger model can do.
using System;

namespace VelleNix
{
    public partial class Device
    {
        public enum DeviceStatus
        {
            Unknown,
            Stopped,
            Running,
            DelayedStart,
            Realtime,
        }

        public enum SpecialDeviceType
        {
            None,
            Humidity,
            SerialHub,
            Thermojunction,
        }

        public enum DeviceTriggerType
        {
            Disabled,
            TriggerAlarm,
            TriggerLog,
            Shock,
        }

        public enum DevicePushbuttonType
        {
            None,
            Standard,
            StandardMindsConfig,
            IncreaseTime,
            StopLog,
        }

        [Serializable]
        public class TriggerFeatures
        {
            public bool HasTrigger { get; set; }
            public DeviceTriggerType TriggerType { get; set; }
            public bool TriggeredData { get; set; }
        }

        [Serializable]
        public class AlarmFeatures
        {
            public bool HasAlarm { get; set; }
            public bool HasCumulativeAlarmDelay { get; set; }
        }

        [Serializable]
        public class RealTimeFeatures
        {
            public bool SupportsRealTime { get; set; }
            /// <summary>Shortest and longest real-time interval, in seconds.</summary>
            public int MinInterval { get; set; }
            public int MaxInterval { get; set; }
        }

        /// <summary>
        /// The features of a logger model.
        /// </summary>
        [Serializable]
        public class DeviceFeatures
        {
            public DeviceFeatures()
            {
                TriggerFeatures = new TriggerFeatures();
                AlarmFeatures = new AlarmFeatures();
                RealTime = new RealTimeFeatures { MinInterval = 1, MaxInterval = 86400 };
                MaxStartDelayInterval = TimeSpan.FromDays(180).TotalSeconds;
            }

            public TriggerFeatures TriggerFeatures { get; private set; }
            public AlarmFeatures AlarmFeatures { get; private set; }
            public RealTimeFeatures RealTime { get; private set; }
            public SpecialDeviceType DeviceType { get; set; }
            public DevicePushbuttonType PushbuttonType { get; set; }
            /// <summary>The longest start delay, in seconds.</summary>
            public double MaxStartDelayInterval { get; set; }
            public bool RealtimeSupported { get { return RealTime.SupportsRealTime; } }
            public bool HasDisplay { get; set; }
            public bool HasEngineeringUnits { get; set; }
            public bool HasChannelIndependentEngineeringUnits { get; set; }
            public bool RequiresCalibration { get; set; }
            public bool HasStopDate { get; set; }
            public bool HasPushButtonStart { get; set; }
            public bool RequiresStopOnDownload { get; set; }
            public bool IsWireless { get; set; }
            public bool HasWraparound { get; set; }
            public bool HasConfigurableShockRecordingMode { get; set; }
            public bool CanStopOnReading { get; set; }
            public bool PropertiesSupported { get; set; }
            public bool HasTriggerEdge { get; set; }
            public bool HasToggleableChannels { get; set; }
            public bool HasPowerStatus { get; set; }
            public bool HasDualPowerSource { get; set; }
            public bool HasBootloader { get; set; }
            public bool CanPerformBatteryPassivationTest { get; set; }
        }
    }
}
