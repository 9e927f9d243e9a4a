// Stand-in for the maker's VelleNix device SDK: the kinds and identities of measurement units.
using System.ComponentModel;

namespace VelleNix.Units
{
    /// <summary>
    /// What a unit measures; units of one type convert into each other.
    /// </summary>
    public enum UnitType
    {
        [Description("Unknown")] Unknown,
        [Description("None")] None,
        [Description("Temperature")] Temperature,
        [Description("Temperature (C)")] TemperatureC,
        [Description("Humidity")] Humidity,
        [Description("Dew Point")] DewPoint,
        [Description("Pressure")] Pressure,
        [Description("Gauge Pressure")] GaugePressure,
        [Description("Differential Pressure")] DifferentialPressure,
        [Description("Differential Temperature")] DifferentialTemperature,
        [Description("Voltage")] Voltage,
        [Description("Thermocouple")] Thermocouple,
        [Description("Current")] Current,
        [Description("pH")] PH,
        [Description("Resistance")] Resistance,
        [Description("Pulse")] Pulse,
        [Description("State")] State,
        [Description("Shock")] Shock,
        [Description("Level")] Level,
        [Description("Stage")] Stage,
        [Description("Altitude")] Altitude,
        [Description("Flow")] Flow,
        [Description("Power")] Power,
        [Description("Relative")] Relative,
        [Description("DC")] DC,
        [Description("AC Voltage")] AC_Voltage,
        [Description("AC Current")] AC_Current,
        [Description("Time")] Time,
        [Description("Time Unit")] TimeUnit,
        [Description("Date")] DateUnit,
        [Description("Engineering")] EngineeringType,
    }

    /// <summary>
    /// The identity of a unit (serialized in place of the unit).
    /// </summary>
    public enum UnitBase
    {
        None, Temperature, TemperatureF, TemperatureK, TemperatureR,
        HumidityRH, HumidityA, DewPointDegreesC, DewPointDegreesF, DewPointDegreesK, DewPointDegreesR,
        Volts, Millivolts, Microvolts, TCVolts, TCMillivolts, TCMicrovolts, pHVolts, pHMillivolts, pH,
        Current, Milliamperes, Microamperes, TempOhms, Count, Logical, Percent,
        PSIA, BarA, MillibarA, AtmospheresA, TorrsA, PascalsA, KilopascalsA, MegapascalsA, MillimetersMercuryA, InchesMercuryA, InchesWaterA, MetersWaterA,
        PSIG, BarG, MillibarG, AtmospheresG, TorrsG, PascalsG, KilopascalsG, MegapascalsG, MillimetersMercuryG, InchesMercuryG, InchesOfWater, MetersWaterG,
        AltitudeFeet, AltitudeMeters, WaterPSI, WaterMils, WaterInches, WaterFeet, WaterMillimeters, WaterCentimeters, WaterMeters, Linear, Imperial,
        Acceleration, Microgravities, Second, Time, Rate, Lethality, PasteurizationUnits, PartsPerMillion,
    }
}
