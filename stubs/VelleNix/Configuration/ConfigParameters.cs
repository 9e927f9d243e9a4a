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
    /// The ranges of a thermocouple type and its voltage with the reference junction at 0 C, from the ITS-90 reference
    /// tables every 100 C (closer where the curve bends most: K up to 300 C, B below 100 C, where it dips under 0 mV), read between those points along a cubic through the four nearest (a straight line would be
    /// degrees off between them), and along straight lines past the table's ends and where the cubic does not rise.
    /// </summary>
    public class ThermocoupleInfo
    {
        private readonly double[] points; // C, mV, C, mV, ... rising
        private readonly int lowest; // the point of the lowest voltage, from which voltages are read: type B's dips below 0 mV

        private ThermocoupleInfo(params double[] points)
        {
            this.points = points;
            for (int j = 2; j < points.Length; j += 2)
                if (points[j + 1] < points[lowest + 1])
                    lowest = j;
            TemperatureRange = new Channels.ValueRange(points[0], points[points.Length - 2]);
            MillivoltRange = new Channels.ValueRange(points[1], points[points.Length - 1]);
        }

        public Channels.ValueRange TemperatureRange { get; private set; }
        public Channels.ValueRange MillivoltRange { get; private set; }

        /// <summary>The voltage at a temperature in C, the reference junction at 0 C.</summary>
        public double ToMillivolts(double celsius)
        {
            int i = Segment(celsius, 0);
            if (!(celsius >= points[0] && celsius <= points[points.Length - 2]) || !Rises(i))
                return Line(celsius, 0, i);
            return Cubic(celsius, i);
        }

        /// <summary>The temperature in C for a voltage, the reference junction at 0 C: the cubic's temperature found by halving.</summary>
        public double ToCelsius(double millivolts)
        {
            int i = Segment(millivolts, 1);
            if (!(millivolts >= points[lowest + 1] && millivolts <= points[points.Length - 1]) || !Rises(i))
                return Line(millivolts, 1, i);
            double low = points[i - 2], high = points[i];
            for (int n = 0; n < 50; n++)
            {
                double middle = (low + high) / 2;
                if (Cubic(middle, i) < millivolts)
                    low = middle;
                else
                    high = middle;
            }
            return (low + high) / 2;
        }

        /// <summary>The index of the table point that ends the stretch holding x (x a temperature when from is 0, a voltage when 1).</summary>
        private int Segment(double x, int from)
        {
            int i = from == 1 ? lowest + 2 : 2;
            while (i < points.Length - 2 && points[i + from] < x)
                i += 2;
            return i;
        }

        /// <summary>Whether the cubic rises across the stretch ending at point i (type B's does not near 0 C).</summary>
        private bool Rises(int i)
        {
            if (points.Length < 8)
                return false;
            double step = (points[i] - points[i - 2]) / 10;
            for (int n = 0; n < 10; n++)
                if (Cubic(points[i - 2] + (n + 1) * step, i) <= Cubic(points[i - 2] + n * step, i))
                    return false;
            return true;
        }

        private double Line(double x, int from, int i)
        {
            int to = 1 - from;
            return points[i - 2 + to] + (x - points[i - 2 + from]) * (points[i + to] - points[i - 2 + to]) / (points[i + from] - points[i - 2 + from]);
        }

        private double Cubic(double celsius, int i)
        {
            int first = Math.Max(0, Math.Min(i - 4, points.Length - 8));
            double millivolts = 0;
            for (int j = first; j < first + 8; j += 2)
            {
                double weight = points[j + 1];
                for (int k = first; k < first + 8; k += 2)
                    if (k != j)
                        weight *= (celsius - points[k]) / (points[j] - points[k]);
                millivolts += weight;
            }
            return millivolts;
        }

        public static ThermocoupleInfo GetThermocoupleInfo(ThermocoupleTypes type)
        {
            switch (type)
            {
                case ThermocoupleTypes.J: return new ThermocoupleInfo(-210, -8.095, -200, -7.890, -100, -4.633, 0, 0, 100, 5.269, 200, 10.779, 300, 16.327, 400, 21.848, 500, 27.393, 600, 33.102, 700, 39.132, 760, 42.919);
                case ThermocoupleTypes.K: return new ThermocoupleInfo(-270, -6.458, -200, -5.891, -100, -3.554, 0, 0, 50, 2.023, 100, 4.096, 150, 6.138, 200, 8.138, 250, 10.153, 300, 12.209, 400, 16.397, 500, 20.644, 600, 24.905, 700, 29.129, 800, 33.275, 900, 37.326, 1000, 41.276, 1100, 45.119, 1200, 48.838, 1300, 52.410, 1372, 54.886);
                case ThermocoupleTypes.T: return new ThermocoupleInfo(-270, -6.258, -200, -5.603, -100, -3.379, 0, 0, 100, 4.279, 200, 9.288, 300, 14.862, 400, 20.872);
                case ThermocoupleTypes.E: return new ThermocoupleInfo(-270, -9.835, -200, -8.825, -100, -5.237, 0, 0, 100, 6.319, 200, 13.421, 300, 21.036, 400, 28.946, 500, 36.999, 600, 45.093, 700, 53.112, 800, 61.017, 900, 68.787, 1000, 76.373);
                case ThermocoupleTypes.R: return new ThermocoupleInfo(-50, -0.226, 0, 0, 100, 0.647, 200, 1.469, 300, 2.401, 400, 3.408, 500, 4.471, 600, 5.583, 700, 6.743, 800, 7.950, 900, 9.205, 1000, 10.506, 1100, 11.850, 1200, 13.228, 1300, 14.629, 1400, 16.040, 1500, 17.451, 1600, 18.849, 1700, 20.222, 1768, 21.101);
                case ThermocoupleTypes.S: return new ThermocoupleInfo(-50, -0.236, 0, 0, 100, 0.646, 200, 1.441, 300, 2.323, 400, 3.259, 500, 4.233, 600, 5.239, 700, 6.275, 800, 7.345, 900, 8.449, 1000, 9.587, 1100, 10.757, 1200, 11.951, 1300, 13.159, 1400, 14.373, 1500, 15.582, 1600, 16.777, 1700, 17.947, 1768, 18.693);
                case ThermocoupleTypes.B: return new ThermocoupleInfo(0, 0, 10, -0.002, 20, -0.003, 30, -0.002, 40, 0, 50, 0.002, 60, 0.006, 70, 0.011, 80, 0.017, 90, 0.025, 100, 0.033, 150, 0.092, 200, 0.178, 300, 0.431, 400, 0.787, 500, 1.242, 600, 1.792, 700, 2.431, 800, 3.154, 900, 3.957, 1000, 4.834, 1100, 5.780, 1200, 6.786, 1300, 7.848, 1400, 8.956, 1500, 10.099, 1600, 11.263, 1700, 12.433, 1800, 13.591, 1820, 13.820);
                case ThermocoupleTypes.N: return new ThermocoupleInfo(-270, -4.345, -200, -3.990, -100, -2.407, 0, 0, 100, 2.774, 200, 5.913, 300, 9.341, 400, 12.974, 500, 16.748, 600, 20.613, 700, 24.527, 800, 28.455, 900, 32.371, 1000, 36.256, 1100, 40.087, 1200, 43.846, 1300, 47.513);
                default: return new ThermocoupleInfo(-80, -80, 80, 80);
            }
        }
    }
}
