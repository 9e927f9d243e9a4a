// Stand-in for the maker's VelleNix device SDK: temperature and thermocouple voltage units and the conversion between them.
using System;
using System.Linq;
using VelleNix.Configuration;

namespace VelleNix.Units
{
    /// <summary>
    /// Marks a unit whose conversion takes a temperature: a thermocouple's ambient (cold junction) temperature, a
    /// humidity's air temperature.
    /// </summary>
    public interface ITemp
    {
    }

    public enum TemperatureConversionMethod
    {
        Standard,
        VoltageOnly,
    }

    [Serializable]
    public abstract class Temperature : Unit
    {
        protected Temperature(UnitType type, UnitBase unitBase, string label, string description, double factor, double offset, int roundDigits, uint rgb)
            : base(type, unitBase, label, description, factor, offset, roundDigits, rgb)
        {
        }

        /// <summary>The thermocouple voltage for a temperature, with the cold junction at the ambient temperature.</summary>
        public double ConvertReadingToVoltage(double reading, ThermocoupleTypes type, double ambient, Unit ambientUnit, VoltageTC toUnit)
        {
            double c = Convert(reading, TemperatureC.Instance);
            double ambientC = ambientUnit == null ? ambient : ambientUnit.Convert(ambient, TemperatureC.Instance);
            var info = ThermocoupleInfo.GetThermocoupleInfo(type);
            return TCMillivolts.Instance.Convert(info.ToMillivolts(c) - info.ToMillivolts(ambientC), toUnit);
        }
    }

    [Serializable]
    public abstract class VoltageTC : Unit, ITemp
    {
        protected VoltageTC(UnitType type, UnitBase unitBase, string label, string description, double factor, double offset, int roundDigits, uint rgb)
            : base(type, unitBase, label, description, factor, offset, roundDigits, rgb)
        {
        }
    }

    internal static class ThermocoupleConversion
    {
        /// <summary>
        /// Converts between thermocouple volts and temperature. The arguments hold the thermocouple type,
        /// then the ambient (cold junction) temperature and its unit (0 C when missing).
        /// </summary>
        public static double Convert(Unit from, double value, Unit to, object[] args)
        {
            var type = (args ?? new object[0]).OfType<ThermocoupleTypes>().Select(t => (ThermocoupleTypes?)t).FirstOrDefault();
            if (type == null)
                throw new InvalidOperationException("A thermocouple conversion needs the thermocouple type.");
            int i = Array.IndexOf(args, type.Value);
            double ambient = args.Length > i + 1 ? System.Convert.ToDouble(args[i + 1]) : 0;
            var ambientUnit = args.Length > i + 2 ? args[i + 2] as Unit : null;
            double ambientC = ambientUnit == null ? ambient : ambientUnit.Convert(ambient, TemperatureC.Instance);
            var info = ThermocoupleInfo.GetThermocoupleInfo(type.Value);
            if (from.Family == UnitType.Thermocouple)
                return TemperatureC.Instance.Convert(info.ToCelsius(from.Convert(value, TCMillivolts.Instance) + info.ToMillivolts(ambientC)), to);
            return ((Temperature)TemperatureC.Instance).ConvertReadingToVoltage(from.Convert(value, TemperatureC.Instance), type.Value, ambientC, TemperatureC.Instance, (VoltageTC)to);
        }
    }
}
