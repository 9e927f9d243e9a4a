// Stand-in for the maker's VelleNix device SDK: a logger's channels.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VelleNix.Configuration;
using VelleNix.Units;

namespace VelleNix.Channels
{
    /// <summary>
    /// A span of values from Minimum to Maximum.
    /// </summary>
    [Serializable]
    public class ValueRange
    {
        public ValueRange(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double Minimum { get; private set; }
        public double Maximum { get; private set; }

        public static implicit operator MTCommon.Range(ValueRange range)
        {
            return new MTCommon.Range(range.Minimum, range.Maximum);
        }
    }

    /// <summary>
    /// One input of a logger: what its sensor measures and how it is shown.
    /// </summary>
    [Serializable]
    public abstract class Channel : INotifyPropertyChanged
    {
        private Unit displayUnit;
        private string name;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected Channel(string name, Unit sensorUnit)
        {
            Name = name;
            Description = sensorUnit.Description;
            SensorUnit = sensorUnit;
            Enabled = Visible = true;
            Resolution = System.Math.Pow(10, -sensorUnit.RoundDigits);
            SensorRange = new ValueRange(double.MinValue, double.MaxValue);
            Calibration = new List<double> { 0, 1 };
        }

        /// <summary>The channel's own name; a box showing it follows a change made in code (Device Properties' Custom Name).</summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name"));
            }
        }
        public string Description { get; set; }
        public Unit SensorUnit { get; protected set; }
        public Unit DisplayUnit { get { return displayUnit ?? SensorUnit; } set { displayUnit = value; } }
        public EngineeringUnit EngineeringUnit { get; set; }
        public bool IsEngineeringUnitEnabled { get; set; }
        public bool HasEngineeringUnits { get { return EngineeringUnit != null; } }
        public virtual bool HasThermocouple { get { return false; } }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public virtual bool CanBeDisabled { get { return true; } }
        public double Resolution { get; set; }
        public ValueRange SensorRange { get; set; }
        public double ReferenceRange { get { return SensorRange.Maximum; } }
        public AlarmSettings AlarmSettings { get; set; }
        public bool HasAlarmSettings { get { return AlarmSettings != null && AlarmSettings.Enabled; } }
        public bool HasTrigger { get; set; }

        /// <summary>The device the channel belongs to.</summary>
        public Device Device { get; internal set; }

        /// <summary>Offset (index 0) and gain (index 1) applied to the raw reading.</summary>
        public IList<double> Calibration { get; set; }

        public ConfigParameter AlarmSettingsConfigParameter { get; set; }
        public ConfigParameter EngineeringUnitConfigParameter { get; set; }

        /// <summary>The range of values the channel reads, in the unit its alarms are set in.</summary>
        public virtual MTCommon.Range GetRange()
        {
            return SensorRange;
        }

        /// <summary>Rounds a reading to the channel's resolution.</summary>
        public double Round(double value)
        {
            return Resolution > 0 ? System.Math.Round(System.Math.Round(value / Resolution) * Resolution, 10) : value;
        }

        public double ConvertToDisplayUnit(double value)
        {
            return SensorUnit.Convert(value, DisplayUnit);
        }

        /// <summary>"Channel n: name" for a heading, n counting from one.</summary>
        public string ToHeadingFormat(int number)
        {
            return string.Format("Channel {0}: {1}", number, this);
        }

        internal Channel Clone()
        {
            var copy = (Channel)MemberwiseClone();
            copy.PropertyChanged = null;
            copy.Calibration = new List<double>(Calibration);
            return copy;
        }

        internal void CopySettings(Channel other)
        {
            Name = other.Name;
            Enabled = other.Enabled;
            DisplayUnit = other.displayUnit;
            if (other.EngineeringUnit != null) // a template's channels have none
                EngineeringUnit = MTCommon.Extensions.ObjectExtensions.DeepCopy(other.EngineeringUnit); // the logger keeps its own copy
            IsEngineeringUnitEnabled = other.IsEngineeringUnitEnabled; // calibration is written on its own (WriteCalibration)
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? Description : Name;
        }
    }

    /// <summary>
    /// A device's channels, by index or by name.
    /// </summary>
    [Serializable]
    public class ChannelCollection : Collection<Channel>
    {
        public Channel this[string name]
        {
            get { return this.FirstOrDefault(c => c.Name == name); }
        }

        /// <summary>The device the channels belong to.</summary>
        internal Device Owner { get; set; }

        protected override void InsertItem(int index, Channel item)
        {
            item.Device = Owner;
            base.InsertItem(index, item);
        }
    }

    public interface IThermocoupleChannel
    {
        ThermocoupleTypes ThermocoupleType { get; set; }
    }

    /// <summary>
    /// A thermocouple input: millivolts from the junction shown as temperature.
    /// </summary>
    [Serializable]
    public class ThermocoupleChannel : ChannelAnalog, IThermocoupleChannel
    {
        public ThermocoupleChannel(string name, ThermocoupleTypes type)
            : base(name, TCMillivolts.Instance)
        {
            ThermocoupleType = type;
            DisplayUnit = TemperatureC.Instance;
        }

        public ThermocoupleTypes ThermocoupleType { get; set; }

        public override bool HasThermocouple
        {
            get { return ThermocoupleType != ThermocoupleTypes.NotApplicable; }
        }

        public ValueRange TemperatureRange
        {
            get { return ThermocoupleInfo.GetThermocoupleInfo(ThermocoupleType).TemperatureRange; }
        }

        /// <summary>The temperature range in the display unit for a temperature type, else the millivolt range.</summary>
        public override MTCommon.Range GetRange()
        {
            if (!HasThermocouple || !ThermocoupleType.IsTemperature())
                return base.GetRange();
            var range = TemperatureRange;
            return new MTCommon.Range(TemperatureC.Instance.Convert(range.Minimum, DisplayUnit), TemperatureC.Instance.Convert(range.Maximum, DisplayUnit));
        }
    }

    /// <summary>
    /// An on/off input.
    /// </summary>
    [Serializable]
    public class StateChannel : Channel
    {
        public StateChannel(string name)
            : base(name, State.Instance)
        {
        }
    }

    /// <summary>
    /// An input that counts pulses, measures frequency or reads an analog value.
    /// </summary>
    [Serializable]
    public class MultiModeChannel : ChannelAnalog
    {
        public MultiModeChannel(string name)
            : base(name, Volts.Instance)
        {
            AlarmSettings = new AlarmSettings();
        }

        public Communications.OctPro.ChannelMode Mode { get; set; }
    }
}

namespace VelleNix
{
    /// <summary>
    /// A channel reading an analog sensor.
    /// </summary>
    [Serializable]
    public class ChannelAnalog : Channels.Channel
    {
        public ChannelAnalog(string name, Units.Unit sensorUnit)
            : base(name, sensorUnit)
        {
        }
    }
}

namespace VelleNix.Communications.OctPro
{
    public enum ChannelMode
    {
        Disabled,
        Analog,
        Pulse,
        Frequency,
        State,
    }
}
