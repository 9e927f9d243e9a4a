// Stand-in for the maker's VelleNix device SDK: a unit counted per span of time (pulses per minute, ...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace VelleNix.Units
{
    [Serializable]
    public class RateUnit : Unit, ISerializable
    {
        private static readonly double[] Spans = { 1, 60, 3600, 86400 };
        private static readonly string[] SpanLabels = { "s", "min", "hr", "day" };

        public RateUnit(Unit baseUnit, double seconds)
            : base(baseUnit.Type, UnitBase.Rate, baseUnit.Label + "/" + SpanLabel(seconds), baseUnit.Description + " per " + SpanLabel(seconds), 1, 0, baseUnit.RoundDigits)
        {
            RateReferenceUnit = baseUnit;
            Seconds = seconds;
        }

        public RateUnit(SerializationInfo info, StreamingContext context)
            : this(GetUnitFromBase((UnitBase)info.GetValue("RateReferenceUnit", typeof(UnitBase))), info.GetDouble("Seconds"))
        {
        }

        /// <summary>The counted unit.</summary>
        public Unit RateReferenceUnit { get; private set; }

        /// <summary>The span of time the count is per.</summary>
        public double Seconds { get; private set; }

        protected internal override UnitType Family
        {
            get { return RateReferenceUnit.Family; }
        }

        public RateUnit Clone()
        {
            return new RateUnit(RateReferenceUnit, Seconds);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RateReferenceUnit", RateReferenceUnit.Base);
            info.AddValue("Seconds", Seconds);
        }

        /// <summary>Turns a count over the reading interval (args[0], seconds) into a count per this span.</summary>
        internal double FromBase(double value, object[] args)
        {
            double interval = args != null && args.Length > 0 ? System.Convert.ToDouble(args[0]) : Seconds;
            return value / interval * Seconds;
        }

        public override double Convert(double value, Unit toUnit, params object[] args)
        {
            if (ReferenceEquals(toUnit, this))
                return value;
            var rate = toUnit as RateUnit;
            if (rate != null)
                return RateReferenceUnit.Convert(value, rate.RateReferenceUnit) / Seconds * rate.Seconds;
            double interval = args != null && args.Length > 0 ? System.Convert.ToDouble(args[0]) : Seconds;
            return RateReferenceUnit.Convert(value / Seconds * interval, toUnit);
        }

        public override bool Equals(object obj)
        {
            var other = obj as RateUnit;
            return other != null && other.RateReferenceUnit.Equals(RateReferenceUnit) && other.Seconds == Seconds;
        }

        public override int GetHashCode()
        {
            return RateReferenceUnit.GetHashCode() ^ Seconds.GetHashCode();
        }

        public static IEnumerable<RateUnit> GetRateUnits(Unit unit)
        {
            return Spans.Select(s => new RateUnit(unit, s));
        }

        public static RateUnit GetRateUnitFromTime(Unit unit, double seconds)
        {
            return new RateUnit(unit, seconds);
        }

        private static string SpanLabel(double seconds)
        {
            int i = Array.IndexOf(Spans, seconds);
            return i >= 0 ? SpanLabels[i] : seconds + "s";
        }
    }
}
