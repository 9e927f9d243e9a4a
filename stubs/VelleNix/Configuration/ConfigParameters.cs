// Stand-in for the maker's VelleNix device SDK: the settings a logger keeps in its configuration memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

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
        Logging,
    }

    /// <summary>
    /// When a written setting takes effect.
    /// </summary>
    public enum UpdateOn
    {
        Never,
        Immediately,
        Restart,
    }

    /// <summary>
    /// A setting of the logger, held as the bytes it is written as.
    /// </summary>
    [Serializable]
    public abstract class ConfigParameter
    {
        protected ConfigParameter()
        {
            UpdateOn = UpdateOn.Immediately;
        }

        public byte[] ConfigBytes { get; protected set; }

        public ConfigTypes Type { get; internal set; }

        public UpdateOn UpdateOn { get; protected set; }

        /// <summary>Whether the setting's values are in the channel's display unit (else its sensor unit).</summary>
        public bool UsesDisplayUnit { get; set; }

        /// <summary>Brings <see cref="ConfigBytes"/> up to date with the setting's values.</summary>
        public virtual void UpdateBytes()
        {
        }

        /// <summary>Takes the setting's values from the bytes it is written as.</summary>
        public virtual void Update(byte[] bytes)
        {
            ConfigBytes = bytes == null ? null : (byte[])bytes.Clone();
        }

        /// <summary>The bytes of the setting's current values.</summary>
        public byte[] GetBytes()
        {
            UpdateBytes();
            return ConfigBytes ?? new byte[0];
        }

        public virtual ConfigParameter Clone()
        {
            return (ConfigParameter)MemberwiseClone();
        }
    }

    /// <summary>
    /// A device's configuration parameters by type; null for a type the device does not have.
    /// </summary>
    [Serializable]
    public class ConfigParameterCollection : IEnumerable<ConfigParameter>
    {
        private readonly Dictionary<ConfigTypes, ConfigParameter> items = new Dictionary<ConfigTypes, ConfigParameter>();

        public ConfigParameter this[ConfigTypes type]
        {
            get { ConfigParameter p; return items.TryGetValue(type, out p) ? p : null; }
            set { Add(type, value); }
        }

        public void Add(ConfigTypes type, ConfigParameter parameter)
        {
            parameter.Type = type;
            items[type] = parameter;
        }

        public ConfigParameterCollection Clone()
        {
            var copy = new ConfigParameterCollection();
            foreach (var item in items)
                copy.Add(item.Key, item.Value.Clone());
            return copy;
        }

        public IEnumerator<ConfigParameter> GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    [Serializable]
    public class UInt16ConfigParameter : ConfigParameter
    {
        public ushort Value { get; set; }

        public override void UpdateBytes()
        {
            ConfigBytes = BitConverter.GetBytes(Value);
        }

        public override void Update(byte[] bytes)
        {
            Value = BitConverter.ToUInt16(bytes, 0);
            UpdateBytes();
        }
    }

    [Serializable]
    public class UInt32ConfigParameter : ConfigParameter
    {
        public uint Value { get; set; }

        public override void UpdateBytes()
        {
            ConfigBytes = BitConverter.GetBytes(Value);
        }

        public override void Update(byte[] bytes)
        {
            Value = BitConverter.ToUInt32(bytes, 0);
            UpdateBytes();
        }
    }

    [Serializable] public class AwakeTimeConfigParameter : UInt32ConfigParameter { public uint AwakeTime { get { return Value; } set { Value = value; } } }
    [Serializable] public class BootCountConfigParameter : UInt32ConfigParameter { public uint BootCounts { get { return Value; } set { Value = value; } } }
    [Serializable] public class UpTimeConfigParameter : UInt32ConfigParameter { public uint UpTime { get { return Value; } set { Value = value; } } }
    [Serializable] public class TotalMeasurementsConfigParameter : UInt32ConfigParameter { public uint TotalMeasurements { get { return Value; } set { Value = value; } } }
    [Serializable] public class EnhancedErrorCodeConfigParameter : UInt16ConfigParameter { }

    /// <summary>
    /// A setting written as text: a length byte, then UTF-8.
    /// </summary>
    [Serializable]
    public abstract class TextConfigParameter : ConfigParameter
    {
        protected abstract string Text { get; set; }

        public override void UpdateBytes()
        {
            var text = Encoding.UTF8.GetBytes(Text ?? string.Empty);
            ConfigBytes = new[] { (byte)Math.Min(255, text.Length) }.Concat(text.Take(255)).ToArray();
        }

        public override void Update(byte[] bytes)
        {
            Read(bytes);
        }

        /// <summary>Reads the text at the start of the bytes; returns how many bytes it took (0 when they hold none).</summary>
        public int Read(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0 || bytes[0] >= bytes.Length)
                return 0;
            Text = Encoding.UTF8.GetString(bytes, 1, bytes[0]);
            UpdateBytes();
            return bytes[0] + 1;
        }
    }

    [Serializable]
    public class LaunchDateTimeZoneConfigParameter : TextConfigParameter
    {
        public TimeZoneInfo TimeZone { get; set; }

        protected override string Text
        {
            get { return TimeZone == null ? null : TimeZone.Id; }
            set { TimeZone = TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(z => z.Id == value); }
        }
    }

    [Serializable]
    public class PasswordConfigParameter : TextConfigParameter
    {
        public PasswordConfigParameter()
        {
            UpdateOn = UpdateOn.Never; // written by its own Set / Clear, not with the other settings
        }

        public string Password { get; set; }

        protected override string Text
        {
            get { return Password; }
            set { Password = value; }
        }
    }

    [Serializable]
    public class DeviceIDConfigParameter : TextConfigParameter
    {
        public string ID { get; set; }

        protected override string Text
        {
            get { return ID; }
            set { ID = value; }
        }
    }

    /// <summary>
    /// The logging settings (reading rate, wrap, stop, channels), written as one block; see Device.UpdateConfigurationParameters().
    /// </summary>
    [Serializable]
    public class LoggingConfigParameter : ConfigParameter
    {
        public LoggingConfigParameter()
        {
            UpdateOn = UpdateOn.Restart;
        }
    }

    /// <summary>
    /// The coefficients of the polynomial that linearises a pressure sensor.
    /// </summary>
    [Serializable]
    public class Pressure140LinearisationConfigParameter : ConfigParameter
    {
        [Serializable]
        public class LinearisationCoefficients : List<double>
        {
        }
    }

    /// <summary>
    /// The trigger settings of a triggered logger.
    /// </summary>
    [Serializable]
    public class TriggerSettingsConfigParameter : ConfigParameter
    {
        public TriggerSettingsConfigParameter()
        {
            UpdateOn = UpdateOn.Restart;
            Settings = new TriggerSettings();
        }

        public TriggerSettings Settings { get; set; }

        public override void UpdateBytes()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            var t = Settings;
            writer.Write((int)t.Status.TriggerMode);
            writer.Write(t.Status.FillMemoryOnFirstTrigger);
            writer.Write(t.Status.IsHighTriggerEnabled);
            writer.Write(t.Status.IsLowTriggerEnabled);
            writer.Write(t.Samples);
            foreach (var scale in t.Scales)
            {
                writer.Write(scale.Low);
                writer.Write(scale.High);
            }
            ConfigBytes = stream.ToArray();
        }

        public override void Update(byte[] bytes)
        {
            var reader = new BinaryReader(new MemoryStream(bytes));
            var t = Settings;
            t.Status.TriggerMode = (TriggerMode)reader.ReadInt32();
            t.Status.FillMemoryOnFirstTrigger = reader.ReadBoolean();
            t.Status.IsHighTriggerEnabled = reader.ReadBoolean();
            t.Status.IsLowTriggerEnabled = reader.ReadBoolean();
            t.Samples = reader.ReadInt32();
            foreach (var scale in t.Scales)
            {
                scale.Low = reader.ReadDouble();
                scale.High = reader.ReadDouble();
            }
            UpdateBytes();
        }

        public override ConfigParameter Clone()
        {
            var copy = (TriggerSettingsConfigParameter)base.Clone();
            copy.Settings = Settings.Clone();
            return copy;
        }
    }

    /// <summary>
    /// How often a wireless logger reports while it logs.
    /// </summary>
    [Serializable]
    public class MiWiWirelessStatusConfigParameter : ConfigParameter
    {
        public int SlowUpdateInterval { get; set; }

        /// <summary>Signal strength of the last message (0 to 255).</summary>
        public byte RSSI { get; set; }

        public override void UpdateBytes()
        {
            ConfigBytes = BitConverter.GetBytes(SlowUpdateInterval);
        }

        public override void Update(byte[] bytes)
        {
            SlowUpdateInterval = BitConverter.ToInt32(bytes, 0);
            UpdateBytes();
        }
    }

    [Serializable]
    public class MiWiBoardWWirelessStatusConfigParameter : MiWiWirelessStatusConfigParameter
    {
        public int Channel { get; set; }

        public override void UpdateBytes()
        {
            ConfigBytes = BitConverter.GetBytes(SlowUpdateInterval).Concat(BitConverter.GetBytes(Channel)).ToArray();
        }

        public override void Update(byte[] bytes)
        {
            Channel = BitConverter.ToInt32(bytes, 4);
            base.Update(bytes);
        }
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

        internal object MemberwiseCopy()
        {
            return MemberwiseClone();
        }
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
        public Units.Scale StartSetpoint { get; private set; } = new Units.Scale();
        public Units.Scale StopSetpoint { get; private set; } = new Units.Scale();

        /// <summary>The shock limits of each axis.</summary>
        public Units.Scale XAxis { get; private set; } = new Units.Scale();
        public Units.Scale YAxis { get; private set; } = new Units.Scale();
        public Units.Scale ZAxis { get; private set; } = new Units.Scale();

        internal Units.Scale[] Scales
        {
            get { return new[] { StartSetpoint, StopSetpoint, XAxis, YAxis, ZAxis }; }
        }

        public TriggerSettings Clone()
        {
            var copy = (TriggerSettings)MemberwiseClone();
            copy.Status = (TriggerStatus)Status.MemberwiseCopy();
            copy.StartSetpoint = new Units.Scale(StartSetpoint.Low, StartSetpoint.High);
            copy.StopSetpoint = new Units.Scale(StopSetpoint.Low, StopSetpoint.High);
            copy.XAxis = new Units.Scale(XAxis.Low, XAxis.High);
            copy.YAxis = new Units.Scale(YAxis.Low, YAxis.High);
            copy.ZAxis = new Units.Scale(ZAxis.Low, ZAxis.High);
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
        public int BatteryLife { get; set; }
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
