// Stand-in for the maker's VelleNix device SDK: the settings a logger keeps in its configuration memory.
using System;
using System.ComponentModel;

namespace VelleNix.Configuration
{
    public enum ConfigTypes
    {
        AwakeTime,
        BootCountConfigParameter,
        EnhancedErrorCode,
        LaunchDateTimeZone,
        TotalMeasurementsLifeTimeCounter,
        UpTimeCounter,
        MiWiWirelessStatus,
        TriggerSettings,
        DeviceID,
        Password,
        UpdateOn,
    }

    /// <summary>
    /// A setting of the logger, held as the bytes it is written as.
    /// </summary>
    [Serializable]
    public abstract class ConfigParameter
    {
        public byte[] Bytes { get; protected set; }

        /// <summary>Whether the setting's values are in the channel's display unit (else its sensor unit).</summary>
        public bool UsesDisplayUnit { get; set; }

        /// <summary>Brings <see cref="Bytes"/> up to date with the setting's values.</summary>
        public virtual void UpdateBytes()
        {
        }

        public virtual ConfigParameter Clone()
        {
            return (ConfigParameter)MemberwiseClone();
        }
    }

    [Serializable]
    public class UInt16ConfigParameter : ConfigParameter
    {
        public ushort Value { get; set; }

        public override void UpdateBytes()
        {
            Bytes = BitConverter.GetBytes(Value);
        }
    }

    [Serializable]
    public class UInt32ConfigParameter : ConfigParameter
    {
        public uint Value { get; set; }

        public override void UpdateBytes()
        {
            Bytes = BitConverter.GetBytes(Value);
        }
    }

    [Serializable] public class AwakeTimeConfigParameter : UInt32ConfigParameter { public uint AwakeTime { get { return Value; } set { Value = value; } } }
    [Serializable] public class BootCountConfigParameter : UInt32ConfigParameter { public uint BootCounts { get { return Value; } set { Value = value; } } }
    [Serializable] public class UpTimeConfigParameter : UInt32ConfigParameter { public uint UpTime { get { return Value; } set { Value = value; } } }
    [Serializable] public class TotalMeasurementsConfigParameter : UInt32ConfigParameter { public uint TotalMeasurements { get { return Value; } set { Value = value; } } }
    [Serializable] public class EnhancedErrorCodeConfigParameter : UInt16ConfigParameter { }

    [Serializable]
    public class LaunchDateTimeZoneConfigParameter : ConfigParameter
    {
        public TimeZoneInfo TimeZone { get; set; }
    }

    [Serializable]
    public class PasswordConfigParameter : ConfigParameter
    {
        public string Password { get; set; }
    }

    [Serializable]
    public class DeviceIDConfigParameter : ConfigParameter
    {
        public string ID { get; set; }
    }

    /// <summary>
    /// How often a wireless logger reports while it logs.
    /// </summary>
    [Serializable]
    public class MiWiWirelessStatusConfigParameter : ConfigParameter
    {
        public int SlowUpdateInterval { get; set; }

        /// <summary>Signal strength of the last message, in dBm.</summary>
        public int RSSI { get; set; }
    }

    [Serializable]
    public class MiWiBoardWWirelessStatusConfigParameter : MiWiWirelessStatusConfigParameter
    {
        public int Channel { get; set; }
    }

    /// <summary>
    /// Whether a logger shows its channels in engineering units.
    /// </summary>
    [Serializable]
    public class EngineeringUnitStatus
    {
        public bool Enabled { get; set; }
    }

    public enum TriggerMode
    {
        Single,
        Repeating,
        TwoPoint,
        Window,
    }

    [Serializable]
    public class TriggerStatus
    {
        public TriggerMode TriggerMode { get; set; }
        public bool FillMemoryOnFirstTrigger { get; set; }
        public bool IsHighTriggerEnabled { get; set; }
        public bool IsLowTriggerEnabled { get; set; }
    }

    /// <summary>
    /// When a triggered logger records.
    /// </summary>
    [Serializable]
    public class TriggerSettings
    {
        public TriggerSettings()
        {
            Status = new TriggerStatus();
        }

        public TriggerStatus Status { get; private set; }
        public int Samples { get; set; }
        public double StartSetpoint { get; set; }
        public double StopSetpoint { get; set; }

        /// <summary>Whether each shock axis takes part in the trigger.</summary>
        public bool XAxis { get; set; }
        public bool YAxis { get; set; }
        public bool ZAxis { get; set; }

        public TriggerSettings Clone()
        {
            var copy = (TriggerSettings)MemberwiseClone();
            copy.Status = new TriggerStatus { TriggerMode = Status.TriggerMode };
            return copy;
        }
    }

    /// <summary>
    /// A channel's alarm limits.
    /// </summary>
    [Serializable]
    public class AlarmSettings
    {
        public AlarmSettings()
        {
            AlarmSetpoint = new Units.Scale();
        }

        public bool Enabled { get; set; }
        public Units.Scale AlarmSetpoint { get; private set; }

        /// <summary>How long a value stays past a limit before the alarm goes off.</summary>
        public TimeSpan Delay { get; set; }

        /// <summary>Which limits are armed and which have gone off.</summary>
        public AlarmStatus Status { get; private set; } = new AlarmStatus();
    }

    /// <summary>
    /// The armed and tripped state of a channel's alarm limits.
    /// </summary>
    [Serializable]
    public class AlarmStatus
    {
        public bool IsHighAlarmEnabled { get; set; }
        public bool IsLowAlarmEnabled { get; set; }
        public bool IsCumulativeDelayEnabled { get; set; }
        public bool IsHighActive { get; set; }
        public bool IsLowActive { get; set; }
        public bool IsWarnActive { get; set; }

        /// <summary>Whether either limit has gone off.</summary>
        public bool IsActive { get { return IsHighActive || IsLowActive; } }
    }

    /// <summary>
    /// Battery and supply state.
    /// </summary>
    [Serializable]
    public class PowerStatusInfo
    {
        /// <summary>Battery left, in percent.</summary>
        public double BatteryLife { get; set; }
        public bool WallPower { get; set; }
    }

    public enum ShockRecordingMode
    {
        PeakWithShockRecording,
        PeakWithoutShockRecording,
    }

    public enum TriggerEdge
    {
        Rising,
        Falling,
    }

    public enum ThermocoupleTypes
    {
        [Description("Not Applicable")] NotApplicable,
        [Description("Millivolts")] Millivolts,
        J, K, T, E, R, S, B, N,
    }

    /// <summary>
    /// The ranges of a thermocouple type.
    /// </summary>
    public class ThermocoupleInfo
    {
        private ThermocoupleInfo(double minC, double maxC, double minMv, double maxMv)
        {
            Seebeck = (maxMv - minMv) * 1000 / (maxC - minC);
            TemperatureRange = new Channels.ValueRange(minC, maxC);
            MillivoltRange = new Channels.ValueRange(minMv, maxMv);
        }

        public Channels.ValueRange TemperatureRange { get; private set; }
        public Channels.ValueRange MillivoltRange { get; private set; }

        /// <summary>The mean sensitivity over the range, in microvolts per degree C.</summary>
        public double Seebeck { get; private set; }

        public static ThermocoupleInfo GetThermocoupleInfo(ThermocoupleTypes type)
        {
            switch (type)
            {
                case ThermocoupleTypes.J: return new ThermocoupleInfo(-210, 760, -8.095, 42.919);
                case ThermocoupleTypes.K: return new ThermocoupleInfo(-270, 1372, -6.458, 54.886);
                case ThermocoupleTypes.T: return new ThermocoupleInfo(-270, 400, -6.258, 20.872);
                case ThermocoupleTypes.E: return new ThermocoupleInfo(-270, 1000, -9.835, 76.373);
                case ThermocoupleTypes.R: return new ThermocoupleInfo(-50, 1768, -0.226, 21.101);
                case ThermocoupleTypes.S: return new ThermocoupleInfo(-50, 1768, -0.236, 18.693);
                case ThermocoupleTypes.B: return new ThermocoupleInfo(0, 1820, 0, 13.820);
                case ThermocoupleTypes.N: return new ThermocoupleInfo(-270, 1300, -4.345, 47.513);
                default: return new ThermocoupleInfo(-80, 80, -80, 80);
            }
        }
    }
}
