// Stand-in for the maker's VelleNix device SDK: the unit base class and its conversions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;

namespace VelleNix.Units
{
    /// <summary>
    /// A measurement unit. Units of one family hold a linear map to the family's reference unit
    /// (reference = value * factor + offset), which is how they convert into each other.
    /// </summary>
    [Serializable]
    public abstract class Unit : IObjectReference
    {
        private static List<Unit> allUnits;
        private readonly double factor;
        private readonly double offset;
        private readonly uint rgb;

        protected Unit(UnitType type, UnitBase unitBase, string label, string description, double factor = 1, double offset = 0, int roundDigits = 2, uint rgb = 0x000080)
        {
            Type = type;
            Base = unitBase;
            Label = label;
            Description = description;
            this.factor = factor;
            this.offset = offset;
            RoundDigits = roundDigits;
            this.rgb = rgb;
        }

        public virtual UnitType Type { get; set; }
        public virtual UnitBase Base { get; set; }
        public virtual string Label { get; set; }
        public virtual string Description { get; set; }
        public string Symbol { get { return Label; } }
        public virtual int RoundDigits { get; set; }

        /// <summary>The size of one of this unit in its family's reference unit.</summary>
        public double Gain { get { return factor; } }
        public virtual bool IsReadOnly { get { return true; } }
        public Color Color { get { return Color.FromArgb((int)(0xFF000000 | rgb)); } }

        /// <summary>The family this unit converts within.</summary>
        protected internal virtual UnitType Family
        {
            get { return Type == UnitType.GaugePressure ? UnitType.Pressure : Type == UnitType.DewPoint ? UnitType.Humidity : Type; }
        }

        /// <summary>The unit types this unit converts to.</summary>
        public virtual UnitType[] ConversionTypes
        {
            get { return AllUnits.Where(u => u.Family == Family).Select(u => u.Type).Distinct().ToArray(); }
        }

        public IEnumerable<Unit> AllConversions
        {
            get { return AllUnits.Contains(this) ? AllUnits.Where(CanConvert) : new[] { this }.Concat(AllUnits.Where(CanConvert)); } // a unit of the user's converts to itself too
        }

        public virtual double ToReference(double value)
        {
            return value * factor + offset;
        }

        public virtual double FromReference(double value)
        {
            return (value - offset) / factor;
        }

        public virtual bool CanConvert(Unit toUnit)
        {
            if ((this is Lethality && toUnit is PasteurizationUnits) || (this is PasteurizationUnits && toUnit is Lethality))
                return false; // lethality and pasteurization units count minutes at different reference temperatures
            return toUnit != null && (toUnit is RateUnit ? CanConvert(((RateUnit)toUnit).RateReferenceUnit) : toUnit.Family == Family);
        }

        /// <summary>
        /// Converts a value of this unit to another unit. Humidity conversions take the dry-bulb
        /// temperature and its unit as extra arguments; rate conversions take the reading interval in seconds.
        /// </summary>
        public virtual double Convert(double value, Unit toUnit, params object[] args)
        {
            if (toUnit == null || ReferenceEquals(toUnit, this) || double.IsNaN(value))
                return value;
            if (toUnit is RateUnit)
                return ((RateUnit)toUnit).FromBase(Convert(value, ((RateUnit)toUnit).RateReferenceUnit), args);
            if (toUnit is EngineeringUnit)
                return Convert(value, ((EngineeringUnit)toUnit).ReferenceUnit, args) * ((EngineeringUnit)toUnit).Gain + ((EngineeringUnit)toUnit).Offset;
            if (toUnit is DerivedUnit) // the engineering value, as a value of its reference unit, converted to the unit shown (a dew point from the scaled humidity)
                return ((DerivedUnit)toUnit).BaseUnit.ReferenceUnit.Convert(Convert(value, ((DerivedUnit)toUnit).BaseUnit, args), ((DerivedUnit)toUnit).Unit, args);
            if ((Family == UnitType.Thermocouple && toUnit.Family == UnitType.Temperature) || (Family == UnitType.Temperature && toUnit is VoltageTC))
                return ThermocoupleConversion.Convert(this, value, toUnit, args);
            if (Family != toUnit.Family)
                throw new InvalidOperationException(string.Format("Cannot convert {0} to {1}.", Label, toUnit.Label));
            if (Family == UnitType.Humidity && Type != toUnit.Type && !(this is HumidityA) && !(toUnit is HumidityA))
                return toUnit.FromReference(Psychro.Convert(ToReference(value), Type == UnitType.DewPoint, Temperature(args)));
            if (Family == UnitType.Humidity && Base != toUnit.Base && (this is HumidityA || toUnit is HumidityA))
            {
                double t = Temperature(args);
                double rh = this is HumidityA ? value / Psychro.AbsoluteAt100(t) * 100 : Type == UnitType.DewPoint ? Psychro.Convert(ToReference(value), true, t) : value;
                return this is HumidityA ? toUnit.FromReference(toUnit.Type == UnitType.DewPoint ? Psychro.Convert(rh, false, t) : rh) : rh / 100 * Psychro.AbsoluteAt100(t);
            }
            return toUnit.FromReference(ToReference(value));
        }

        private static double Temperature(object[] args)
        {
            var unit = args != null && args.Length > 1 ? args[1] as Unit : null;
            if (args == null || args.Length < 1 || (args.Length > 1 && unit == null)) // none given, or one whose unit is none: the logger has no temperature channel
                throw new ArgumentException("A humidity conversion needs the dry-bulb temperature.");
            double t = System.Convert.ToDouble(args[0]);
            return unit == null ? t : unit.Convert(t, TemperatureC.Instance);
        }

        /// <summary>Whether the unit measures pressure against a set point (gauge or differential pressure).</summary>
        public bool HasPressureSetPoints()
        {
            return Type == UnitType.GaugePressure || Type == UnitType.DifferentialPressure;
        }

        /// <summary>How much one step of this unit is in the other unit.</summary>
        public double GetRelativeGain(Unit toUnit, params object[] args)
        {
            return Convert(1, toUnit, args) - Convert(0, toUnit, args);
        }

        /// <summary>The extra arguments a conversion from this unit needs for a channel's values.</summary>
        public IList<object> GetChannelUnitConversionArguments(Unit toUnit, Channels.Channel channel)
        {
            var args = new List<object>();
            if ((toUnit is RateUnit || this is RateUnit) && channel.Device != null)
                args.Add(channel.Device.ReadingRate.Seconds);
            return args;
        }

        public DerivedUnit GetDerivedUnit(EngineeringUnit engineeringUnit)
        {
            return new DerivedUnit(engineeringUnit, this);
        }

        /// <summary>A built-in unit read back from a stream is its one instance.</summary>
        object IObjectReference.GetRealObject(StreamingContext context)
        {
            return AllUnits.FirstOrDefault(u => u.GetType() == GetType()) ?? this;
        }

        public override string ToString()
        {
            return Label;
        }

        public static IList<Unit> AllUnits
        {
            get { return allUnits ?? (allUnits = BuiltIn.All.ToList()); }
        }

        public static Unit GetUnitFromBase(UnitBase unitBase)
        {
            return AllUnits.FirstOrDefault(u => u.Base == unitBase) ?? None.Instance;
        }

        public static IEnumerable<Unit> GetUnitsByType(UnitType type)
        {
            return AllUnits.Where(u => u.Type == type);
        }

        public static Dictionary<UnitType, List<Unit>> GetAvailableUnits()
        {
            return AllUnits.Where(u => u.Type != UnitType.None).GroupBy(u => u.Type).ToDictionary(g => g.Key, g => g.ToList());
        }
    }
}
