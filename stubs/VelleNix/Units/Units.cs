// Stand-in for the maker's VelleNix device SDK: the built-in units, one instance each.
using System.Collections.Generic;

namespace VelleNix.Units
{
    [System.Serializable] public sealed class TemperatureC : Temperature { public static readonly TemperatureC Instance = new TemperatureC(); private TemperatureC() : base(UnitType.Temperature, UnitBase.Temperature, "°C", "Degrees Celsius", 1, 0, 2, 0xC00000) { } }
    [System.Serializable] public sealed class TemperatureF : Temperature { public static readonly TemperatureF Instance = new TemperatureF(); private TemperatureF() : base(UnitType.Temperature, UnitBase.TemperatureF, "°F", "Degrees Fahrenheit", 5.0 / 9, -160.0 / 9, 2, 0xC00000) { } }
    [System.Serializable] public sealed class TemperatureK : Temperature { public static readonly TemperatureK Instance = new TemperatureK(); private TemperatureK() : base(UnitType.Temperature, UnitBase.TemperatureK, "K", "Kelvin", 1, -273.15, 2, 0xC00000) { } }
    [System.Serializable] public sealed class TemperatureR : Temperature { public static readonly TemperatureR Instance = new TemperatureR(); private TemperatureR() : base(UnitType.Temperature, UnitBase.TemperatureR, "°R", "Degrees Rankine", 5.0 / 9, -273.15, 2, 0xC00000) { } }
    [System.Serializable] public sealed class HumidityRH : Unit, ITemp { public static readonly HumidityRH Instance = new HumidityRH(); private HumidityRH() : base(UnitType.Humidity, UnitBase.HumidityRH, "%RH", "Relative Humidity", 1, 0, 1, 0x0000C0) { } }
    [System.Serializable] public sealed class HumidityA : Unit, ITemp { public static readonly HumidityA Instance = new HumidityA(); private HumidityA() : base(UnitType.Humidity, UnitBase.HumidityA, "g/m³", "Absolute Humidity", 1, 0, 2, 0x0000C0) { } }
    [System.Serializable] public sealed class DewPointDegreesC : Unit, ITemp { public static readonly DewPointDegreesC Instance = new DewPointDegreesC(); private DewPointDegreesC() : base(UnitType.DewPoint, UnitBase.DewPointDegreesC, "°C DP", "Dew Point Celsius", 1, 0, 2, 0x008080) { } }
    [System.Serializable] public sealed class DewPointDegreesF : Unit, ITemp { public static readonly DewPointDegreesF Instance = new DewPointDegreesF(); private DewPointDegreesF() : base(UnitType.DewPoint, UnitBase.DewPointDegreesF, "°F DP", "Dew Point Fahrenheit", 5.0 / 9, -160.0 / 9, 2, 0x008080) { } }
    [System.Serializable] public sealed class DewPointDegreesK : Unit, ITemp { public static readonly DewPointDegreesK Instance = new DewPointDegreesK(); private DewPointDegreesK() : base(UnitType.DewPoint, UnitBase.DewPointDegreesK, "K DP", "Dew Point Kelvin", 1, -273.15, 2, 0x008080) { } }
    [System.Serializable] public sealed class DewPointDegreesR : Unit, ITemp { public static readonly DewPointDegreesR Instance = new DewPointDegreesR(); private DewPointDegreesR() : base(UnitType.DewPoint, UnitBase.DewPointDegreesR, "°R DP", "Dew Point Rankine", 5.0 / 9, -273.15, 2, 0x008080) { } }
    [System.Serializable] public sealed class Volts : Unit { public static readonly Volts Instance = new Volts(); private Volts() : base(UnitType.Voltage, UnitBase.Volts, "V", "Volts", 1, 0, 4, 0x806000) { } }
    [System.Serializable] public sealed class Millivolts : Unit { public static readonly Millivolts Instance = new Millivolts(); private Millivolts() : base(UnitType.Voltage, UnitBase.Millivolts, "mV", "Millivolts", 1e-3, 0, 3, 0x806000) { } }
    [System.Serializable] public sealed class Microvolts : Unit { public static readonly Microvolts Instance = new Microvolts(); private Microvolts() : base(UnitType.Voltage, UnitBase.Microvolts, "µV", "Microvolts", 1e-6, 0, 1, 0x806000) { } }
    [System.Serializable] public sealed class pHVolts : Unit { public static readonly pHVolts Instance = new pHVolts(); private pHVolts() : base(UnitType.Voltage, UnitBase.pHVolts, "pH V", "pH Volts", 1, 0, 4, 0x806000) { } }
    [System.Serializable] public sealed class pHMillivolts : Unit { public static readonly pHMillivolts Instance = new pHMillivolts(); private pHMillivolts() : base(UnitType.Voltage, UnitBase.pHMillivolts, "pH mV", "pH Millivolts", 1e-3, 0, 3, 0x806000) { } }
    [System.Serializable] public sealed class TCVolts : VoltageTC { public static readonly TCVolts Instance = new TCVolts(); private TCVolts() : base(UnitType.Thermocouple, UnitBase.TCVolts, "V", "Thermocouple Volts", 1, 0, 6, 0x804000) { } }
    [System.Serializable] public sealed class TCMillivolts : VoltageTC { public static readonly TCMillivolts Instance = new TCMillivolts(); private TCMillivolts() : base(UnitType.Thermocouple, UnitBase.TCMillivolts, "mV", "Thermocouple Millivolts", 1e-3, 0, 4, 0x804000) { } }
    [System.Serializable] public sealed class TCMicrovolts : VoltageTC { public static readonly TCMicrovolts Instance = new TCMicrovolts(); private TCMicrovolts() : base(UnitType.Thermocouple, UnitBase.TCMicrovolts, "µV", "Thermocouple Microvolts", 1e-6, 0, 1, 0x804000) { } }
    [System.Serializable] public sealed class Amperes : Unit { public static readonly Amperes Instance = new Amperes(); private Amperes() : base(UnitType.Current, UnitBase.Current, "A", "Amperes", 1, 0, 5, 0x600080) { } }
    [System.Serializable] public sealed class Milliamperes : Unit { public static readonly Milliamperes Instance = new Milliamperes(); private Milliamperes() : base(UnitType.Current, UnitBase.Milliamperes, "mA", "Milliamperes", 1e-3, 0, 3, 0x600080) { } }
    [System.Serializable] public sealed class Microamperes : Unit { public static readonly Microamperes Instance = new Microamperes(); private Microamperes() : base(UnitType.Current, UnitBase.Microamperes, "µA", "Microamperes", 1e-6, 0, 1, 0x600080) { } }
    [System.Serializable] public sealed class pH : Unit { public static readonly pH Instance = new pH(); private pH() : base(UnitType.PH, UnitBase.pH, "pH", "pH", 1, 0, 2, 0x808000) { } }
    [System.Serializable] public sealed class TempOhms : Unit { public static readonly TempOhms Instance = new TempOhms(); private TempOhms() : base(UnitType.Resistance, UnitBase.TempOhms, "Ω", "Ohms", 1, 0, 2, 0x404040) { } }
    [System.Serializable] public sealed class Pulse : Unit { public static readonly Pulse Instance = new Pulse(); private Pulse() : base(UnitType.Pulse, UnitBase.Count, "Pulses", "Pulses", 1, 0, 0, 0x000000) { } }
    [System.Serializable] public sealed class State : Unit { public static readonly State Instance = new State(); private State() : base(UnitType.State, UnitBase.Logical, "State", "State", 1, 0, 0, 0x000000) { } }
    [System.Serializable] public sealed class Percent : Unit { public static readonly Percent Instance = new Percent(); private Percent() : base(UnitType.Relative, UnitBase.Percent, "%", "Percent", 1, 0, 1, 0x404080) { } }
    [System.Serializable] public sealed class Lethality : Unit { public static readonly Lethality Instance = new Lethality(); private Lethality() : base(UnitType.Time, UnitBase.Lethality, "min", "Lethality", 1, 0, 2, 0x800040) { } }
    [System.Serializable] public sealed class PasteurizationUnits : Unit { public static readonly PasteurizationUnits Instance = new PasteurizationUnits(); private PasteurizationUnits() : base(UnitType.Time, UnitBase.PasteurizationUnits, "PU", "Pasteurization Units", 1, 0, 2, 0x800040) { } }
    [System.Serializable] public sealed class Gravities : Unit { public static readonly Gravities Instance = new Gravities(); private Gravities() : base(UnitType.Shock, UnitBase.Acceleration, "g", "Gravities", 1, 0, 2, 0x808080) { } }
    [System.Serializable] public sealed class Microgravities : Unit { public static readonly Microgravities Instance = new Microgravities(); private Microgravities() : base(UnitType.Shock, UnitBase.Microgravities, "µg", "Microgravities", 1e-6, 0, 0, 0x808080) { } }
    [System.Serializable] public sealed class AltitudeFeet : Unit { public static readonly AltitudeFeet Instance = new AltitudeFeet(); private AltitudeFeet() : base(UnitType.Altitude, UnitBase.AltitudeFeet, "ft", "Altitude Feet", 0.3048, 0, 1, 0x408040) { } }
    [System.Serializable] public sealed class AltitudeMeters : Unit { public static readonly AltitudeMeters Instance = new AltitudeMeters(); private AltitudeMeters() : base(UnitType.Altitude, UnitBase.AltitudeMeters, "m", "Altitude Meters", 1, 0, 1, 0x408040) { } }
    [System.Serializable] public sealed class WaterPSI : Unit { public static readonly WaterPSI Instance = new WaterPSI(); private WaterPSI() : base(UnitType.Level, UnitBase.WaterPSI, "PSI", "Water Level PSI", 0.703070, 0, 3, 0x0060C0) { } }
    [System.Serializable] public sealed class WaterMils : Unit { public static readonly WaterMils Instance = new WaterMils(); private WaterMils() : base(UnitType.Level, UnitBase.WaterMils, "mils", "Water Level Mils", 2.54e-5, 0, 0, 0x0060C0) { } }
    [System.Serializable] public sealed class WaterInches : Unit { public static readonly WaterInches Instance = new WaterInches(); private WaterInches() : base(UnitType.Level, UnitBase.WaterInches, "in", "Water Level Inches", 0.0254, 0, 2, 0x0060C0) { } }
    [System.Serializable] public sealed class WaterFeet : Unit { public static readonly WaterFeet Instance = new WaterFeet(); private WaterFeet() : base(UnitType.Level, UnitBase.WaterFeet, "ft", "Water Level Feet", 0.3048, 0, 3, 0x0060C0) { } }
    [System.Serializable] public sealed class WaterMillimeters : Unit { public static readonly WaterMillimeters Instance = new WaterMillimeters(); private WaterMillimeters() : base(UnitType.Level, UnitBase.WaterMillimeters, "mm", "Water Level Millimeters", 1e-3, 0, 1, 0x0060C0) { } }
    [System.Serializable] public sealed class WaterCentimeters : Unit { public static readonly WaterCentimeters Instance = new WaterCentimeters(); private WaterCentimeters() : base(UnitType.Level, UnitBase.WaterCentimeters, "cm", "Water Level Centimeters", 1e-2, 0, 2, 0x0060C0) { } }
    [System.Serializable] public sealed class WaterMeters : Unit { public static readonly WaterMeters Instance = new WaterMeters(); private WaterMeters() : base(UnitType.Level, UnitBase.WaterMeters, "m", "Water Level Meters", 1, 0, 3, 0x0060C0) { } }
    [System.Serializable] public sealed class PSIA : Unit { public static readonly PSIA Instance = new PSIA(); private PSIA() : base(UnitType.Pressure, UnitBase.PSIA, "PSIA", "PSI Absolute", 6894.757, 0, 3, 0x008000) { } }
    [System.Serializable] public sealed class PSIG : Unit { public static readonly PSIG Instance = new PSIG(); private PSIG() : base(UnitType.GaugePressure, UnitBase.PSIG, "PSIG", "PSI Gauge", 6894.757, 101325, 3, 0x008000) { } }
    [System.Serializable] public sealed class BarA : Unit { public static readonly BarA Instance = new BarA(); private BarA() : base(UnitType.Pressure, UnitBase.BarA, "barA", "Bar Absolute", 1e5, 0, 4, 0x008000) { } }
    [System.Serializable] public sealed class BarG : Unit { public static readonly BarG Instance = new BarG(); private BarG() : base(UnitType.GaugePressure, UnitBase.BarG, "barG", "Bar Gauge", 1e5, 101325, 4, 0x008000) { } }
    [System.Serializable] public sealed class MillibarA : Unit { public static readonly MillibarA Instance = new MillibarA(); private MillibarA() : base(UnitType.Pressure, UnitBase.MillibarA, "mbarA", "Millibar Absolute", 100, 0, 1, 0x008000) { } }
    [System.Serializable] public sealed class MillibarG : Unit { public static readonly MillibarG Instance = new MillibarG(); private MillibarG() : base(UnitType.GaugePressure, UnitBase.MillibarG, "mbarG", "Millibar Gauge", 100, 101325, 1, 0x008000) { } }
    [System.Serializable] public sealed class AtmospheresA : Unit { public static readonly AtmospheresA Instance = new AtmospheresA(); private AtmospheresA() : base(UnitType.Pressure, UnitBase.AtmospheresA, "atmA", "Atmospheres Absolute", 101325, 0, 4, 0x008000) { } }
    [System.Serializable] public sealed class AtmospheresG : Unit { public static readonly AtmospheresG Instance = new AtmospheresG(); private AtmospheresG() : base(UnitType.GaugePressure, UnitBase.AtmospheresG, "atmG", "Atmospheres Gauge", 101325, 101325, 4, 0x008000) { } }
    [System.Serializable] public sealed class TorrsA : Unit { public static readonly TorrsA Instance = new TorrsA(); private TorrsA() : base(UnitType.Pressure, UnitBase.TorrsA, "TorrA", "Torrs Absolute", 133.322368, 0, 2, 0x008000) { } }
    [System.Serializable] public sealed class TorrsG : Unit { public static readonly TorrsG Instance = new TorrsG(); private TorrsG() : base(UnitType.GaugePressure, UnitBase.TorrsG, "TorrG", "Torrs Gauge", 133.322368, 101325, 2, 0x008000) { } }
    [System.Serializable] public sealed class PascalsA : Unit { public static readonly PascalsA Instance = new PascalsA(); private PascalsA() : base(UnitType.Pressure, UnitBase.PascalsA, "PaA", "Pascals Absolute", 1, 0, 0, 0x008000) { } }
    [System.Serializable] public sealed class PascalsG : Unit { public static readonly PascalsG Instance = new PascalsG(); private PascalsG() : base(UnitType.GaugePressure, UnitBase.PascalsG, "PaG", "Pascals Gauge", 1, 101325, 0, 0x008000) { } }
    [System.Serializable] public sealed class KilopascalsA : Unit { public static readonly KilopascalsA Instance = new KilopascalsA(); private KilopascalsA() : base(UnitType.Pressure, UnitBase.KilopascalsA, "kPaA", "Kilopascals Absolute", 1000, 0, 2, 0x008000) { } }
    [System.Serializable] public sealed class KilopascalsG : Unit { public static readonly KilopascalsG Instance = new KilopascalsG(); private KilopascalsG() : base(UnitType.GaugePressure, UnitBase.KilopascalsG, "kPaG", "Kilopascals Gauge", 1000, 101325, 2, 0x008000) { } }
    [System.Serializable] public sealed class MegapascalsA : Unit { public static readonly MegapascalsA Instance = new MegapascalsA(); private MegapascalsA() : base(UnitType.Pressure, UnitBase.MegapascalsA, "MPaA", "Megapascals Absolute", 1e6, 0, 5, 0x008000) { } }
    [System.Serializable] public sealed class MegapascalsG : Unit { public static readonly MegapascalsG Instance = new MegapascalsG(); private MegapascalsG() : base(UnitType.GaugePressure, UnitBase.MegapascalsG, "MPaG", "Megapascals Gauge", 1e6, 101325, 5, 0x008000) { } }
    [System.Serializable] public sealed class MillimetersMercuryA : Unit { public static readonly MillimetersMercuryA Instance = new MillimetersMercuryA(); private MillimetersMercuryA() : base(UnitType.Pressure, UnitBase.MillimetersMercuryA, "mmHgA", "MillimetersMercury Absolute", 133.322387, 0, 2, 0x008000) { } }
    [System.Serializable] public sealed class MillimetersMercuryG : Unit { public static readonly MillimetersMercuryG Instance = new MillimetersMercuryG(); private MillimetersMercuryG() : base(UnitType.GaugePressure, UnitBase.MillimetersMercuryG, "mmHgG", "MillimetersMercury Gauge", 133.322387, 101325, 2, 0x008000) { } }
    [System.Serializable] public sealed class InchesMercuryA : Unit { public static readonly InchesMercuryA Instance = new InchesMercuryA(); private InchesMercuryA() : base(UnitType.Pressure, UnitBase.InchesMercuryA, "inHgA", "InchesMercury Absolute", 3386.389, 0, 3, 0x008000) { } }
    [System.Serializable] public sealed class InchesMercuryG : Unit { public static readonly InchesMercuryG Instance = new InchesMercuryG(); private InchesMercuryG() : base(UnitType.GaugePressure, UnitBase.InchesMercuryG, "inHgG", "InchesMercury Gauge", 3386.389, 101325, 3, 0x008000) { } }
    [System.Serializable] public sealed class InchesWaterA : Unit { public static readonly InchesWaterA Instance = new InchesWaterA(); private InchesWaterA() : base(UnitType.Pressure, UnitBase.InchesWaterA, "inH2OA", "InchesWater Absolute", 249.08891, 0, 2, 0x008000) { } }
    [System.Serializable] public sealed class InchesWaterG : Unit { public static readonly InchesWaterG Instance = new InchesWaterG(); private InchesWaterG() : base(UnitType.GaugePressure, UnitBase.InchesOfWater, "inH2OG", "InchesWater Gauge", 249.08891, 101325, 2, 0x008000) { } }
    [System.Serializable] public sealed class MetersWaterA : Unit { public static readonly MetersWaterA Instance = new MetersWaterA(); private MetersWaterA() : base(UnitType.Pressure, UnitBase.MetersWaterA, "mH2OA", "MetersWater Absolute", 9806.65, 0, 4, 0x008000) { } }
    [System.Serializable] public sealed class MetersWaterG : Unit { public static readonly MetersWaterG Instance = new MetersWaterG(); private MetersWaterG() : base(UnitType.GaugePressure, UnitBase.MetersWaterG, "mH2OG", "MetersWater Gauge", 9806.65, 101325, 4, 0x008000) { } }

    [System.Serializable] public sealed class PartsPerMillion : Unit { public static readonly PartsPerMillion Instance = new PartsPerMillion(); private PartsPerMillion() : base(UnitType.Relative, UnitBase.PartsPerMillion, "ppm", "Parts Per Million", 1e-4, 0, 0, 0x404080) { } }

    /// <summary>
    /// The unit that stands for no unit.
    /// </summary>
    [System.Serializable] public sealed class None : Unit { public static readonly None Instance = new None(); private None() : base(UnitType.None, UnitBase.None, "", "None") { } }

    internal static class BuiltIn
    {
        public static IEnumerable<Unit> All
        {
            get
            {
                return new Unit[]
                {
                    TemperatureC.Instance, TemperatureF.Instance, TemperatureK.Instance, TemperatureR.Instance, HumidityRH.Instance, HumidityA.Instance,
                    DewPointDegreesC.Instance, DewPointDegreesF.Instance, DewPointDegreesK.Instance, DewPointDegreesR.Instance, Volts.Instance, Millivolts.Instance,
                    Microvolts.Instance, pHVolts.Instance, pHMillivolts.Instance, TCVolts.Instance, TCMillivolts.Instance, TCMicrovolts.Instance,
                    Amperes.Instance, Milliamperes.Instance, Microamperes.Instance, pH.Instance, TempOhms.Instance, Pulse.Instance,
                    State.Instance, Percent.Instance, Lethality.Instance, PasteurizationUnits.Instance, Gravities.Instance, Microgravities.Instance,
                    AltitudeFeet.Instance, AltitudeMeters.Instance, WaterPSI.Instance, WaterMils.Instance, WaterInches.Instance, WaterFeet.Instance,
                    WaterMillimeters.Instance, WaterCentimeters.Instance, WaterMeters.Instance, PSIA.Instance, PSIG.Instance, BarA.Instance,
                    BarG.Instance, MillibarA.Instance, MillibarG.Instance, AtmospheresA.Instance, AtmospheresG.Instance, TorrsA.Instance,
                    TorrsG.Instance, PascalsA.Instance, PascalsG.Instance, KilopascalsA.Instance, KilopascalsG.Instance, MegapascalsA.Instance,
                    MegapascalsG.Instance, MillimetersMercuryA.Instance, MillimetersMercuryG.Instance, InchesMercuryA.Instance, InchesMercuryG.Instance, InchesWaterA.Instance,
                    InchesWaterG.Instance, MetersWaterA.Instance, MetersWaterG.Instance, None.Instance, PartsPerMillion.Instance,
                };
            }
        }
    }
}
