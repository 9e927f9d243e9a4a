/*
 * Extension methods that turn raw byte arrays into .NET values: UTF-16 text, OLE Automation dates,
 * RGB colours, two-byte flags, and VelleNix unit objects picked by an integer code. Except for
 * ToUnicodeString, which decodes the whole array, each method reads from index 0 and ignores later
 * bytes. None checks the length itself, so short arrays fail inside BitConverter or the indexer.
 * ToUnit reads a 32-bit code, casts it to the private LegacyColorCode enum and maps each named
 * code to one unit type's Instance. The methods are independent and share no state.
 */
using VelleNix.Units;

namespace LORRIRIA.Security.Legacy
{
    public static class SdfParsingExtensions
    {
        /// <summary>
        /// Decodes the whole array as UTF-16 little-endian and trims NUL characters from both ends,
        /// which strips padding from fixed-width fields. For example, {0x41,0x00,0x00,0x00} decodes
        /// to "A\0" and returns "A". NULs between other characters are kept.
        /// </summary>
        public static string ToUnicodeString(this byte[] bytes)
        {
            return System.Text.Encoding.Unicode.GetString(bytes).Trim('\0');
        }

        /// <summary>
        /// Reads the first eight bytes as a double in the machine's byte order and converts it as
        /// an OLE Automation date. The whole part counts days and the fraction is the time of day,
        /// so adding 0.5 moves the result twelve hours later. Fewer than eight bytes throws
        /// ArgumentException from BitConverter, and FromOADate also throws ArgumentException for
        /// out-of-range values.
        /// </summary>
        public static System.DateTime OADateToDateTime(this byte[] bytes)
        {
            return System.DateTime.FromOADate(System.BitConverter.ToDouble(bytes, 0));
        }

        /// <summary>
        /// Bytes 0, 1 and 2 become red, green and blue, and FromRgb sets alpha to 255, so the
        /// colour is opaque. Any fourth or later byte is ignored, and fewer than three bytes throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static System.Windows.Media.Color ToColor(this byte[] bytes)
        {
            byte r = bytes[0];
            byte g = bytes[1];
            byte b = bytes[2];
            return System.Windows.Media.Color.FromRgb(r, g, b);
        }

        /// <summary>
        /// Reads a 16-bit integer from the first two bytes and treats any non-zero value as true.
        /// Both {0x01,0x00} and {0xFF,0xFF}, which is -1, give true; only two zero bytes give
        /// false.
        /// </summary>
        public static bool ToBoolean(this byte[] bytes)
        {
            return (System.BitConverter.ToInt16(bytes, 0) == 0 ? false : true);
        }

        /// <summary>
        /// Returns null for any code the switch does not name, so callers must null-check the
        /// result.
        /// </summary>
        public static Unit ToUnit(this byte[] bytes)
        {
            // The first four bytes are read as an Int32 in the machine's byte order and cast
            // without validation, so any integer passes this line. On a little-endian machine,
            // {0x11,0x01,0x00,0x00} is 273, which matches DegreesCelsius and yields
            // TemperatureC.Instance. Fewer than four bytes throws ArgumentException.
            LegacyColorCode color = (LegacyColorCode)System.BitConverter.ToInt32(bytes, 0);
            Unit unit = null;

            // Each case assigns the static Instance of a different unit type and breaks, so the
            // mapping from named code to type is one-to-one.
            switch (color)
            {
                case LegacyColorCode.Pulses:
                    unit = Pulse.Instance;
                    break;
                case LegacyColorCode.State:
                    unit = State.Instance;
                    break;

                case LegacyColorCode.Kelvin:
                    unit = TemperatureK.Instance;
                    break;
                case LegacyColorCode.DegreesCelsius:
                    unit = TemperatureC.Instance;
                    break;
                case LegacyColorCode.DegreesRankine:
                    unit = TemperatureR.Instance;
                    break;
                case LegacyColorCode.DegreesFahrenheit:
                    unit = TemperatureF.Instance;
                    break;

                case LegacyColorCode.PercentRH:
                    unit = HumidityRH.Instance;
                    break;
                case LegacyColorCode.WaterVaporConcenration:
                    unit = HumidityA.Instance;
                    break;

                case LegacyColorCode.DewPointKelvin:
                    unit = DewPointDegreesK.Instance;
                    break;
                case LegacyColorCode.DewPointDegreesCelsius:
                    unit = DewPointDegreesC.Instance;
                    break;
                case LegacyColorCode.DewPointDegreesRankine:
                    unit = DewPointDegreesR.Instance;
                    break;
                case LegacyColorCode.DewPointDegreesFahrenheit:
                    unit = DewPointDegreesF.Instance;
                    break;

                case LegacyColorCode.TCVolts:
                    unit = TCVolts.Instance;
                    break;
                case LegacyColorCode.TCMillivolts:
                    unit = TCMillivolts.Instance;
                    break;
                case LegacyColorCode.TCMicrovolts:
                    unit = TCMicrovolts.Instance;
                    break;

                case LegacyColorCode.Volts:
                    unit = Volts.Instance;
                    break;
                case LegacyColorCode.Millivolts:
                    unit = Millivolts.Instance;
                    break;
                case LegacyColorCode.Microvolts:
                    unit = Microvolts.Instance;
                    break;

                case LegacyColorCode.Amps:
                    unit = Amperes.Instance;
                    break;
                case LegacyColorCode.Milliamps:
                    unit = Milliamperes.Instance;
                    break;
                case LegacyColorCode.Microamps:
                    unit = Microamperes.Instance;
                    break;

                case LegacyColorCode.pH:
                    unit = pH.Instance;
                    break;
                case LegacyColorCode.pHVolts:
                    unit = pHVolts.Instance;
                    break;
                case LegacyColorCode.pHMilliVolts:
                    unit = pHMillivolts.Instance;
                    break;

                case LegacyColorCode.PSIA:
                    unit = PSIA.Instance;
                    break;
                case LegacyColorCode.BarA:
                    unit = BarA.Instance;
                    break;
                case LegacyColorCode.MillibarA:
                    unit = MillibarA.Instance;
                    break;
                case LegacyColorCode.AtmospheresA:
                    unit = AtmospheresA.Instance;
                    break;
                // The code names use the singular Torr while the target types are TorrsA and
                // TorrsG, which matters when searching for a mapping.
                case LegacyColorCode.TorrA:
                    unit = TorrsA.Instance;
                    break;
                case LegacyColorCode.PascalsA:
                    unit = PascalsA.Instance;
                    break;
                case LegacyColorCode.KiloPascalsA:
                    unit = KilopascalsA.Instance;
                    break;
                case LegacyColorCode.MegaPascalsA:
                    unit = MegapascalsA.Instance;
                    break;
                case LegacyColorCode.MillimetersMercuryA:
                    unit = MillimetersMercuryA.Instance;
                    break;
                case LegacyColorCode.InchesMercuryA:
                    unit = InchesMercuryA.Instance;
                    break;
                case LegacyColorCode.InchesWaterA:
                    unit = InchesWaterA.Instance;
                    break;
                case LegacyColorCode.MetersWaterA:
                    unit = MetersWaterA.Instance;
                    break;
                // These two codes fall in the same numeric run as the pressure codes ending in A,
                // but map to AltitudeFeet and AltitudeMeters, whose names carry no suffix.
                case LegacyColorCode.AltitudeFeetA:
                    unit = AltitudeFeet.Instance;
                    break;
                case LegacyColorCode.AltitudeMetersA:
                    unit = AltitudeMeters.Instance;
                    break;

                case LegacyColorCode.PSIG:
                    unit = PSIG.Instance;
                    break;
                case LegacyColorCode.BarG:
                    unit = BarG.Instance;
                    break;
                case LegacyColorCode.MillibarG:
                    unit = MillibarG.Instance;
                    break;
                case LegacyColorCode.AtmospheresG:
                    unit = AtmospheresG.Instance;
                    break;
                case LegacyColorCode.TorrG:
                    unit = TorrsG.Instance;
                    break;
                case LegacyColorCode.PascalsG:
                    unit = PascalsG.Instance;
                    break;
                case LegacyColorCode.KiloPascalsG:
                    unit = KilopascalsG.Instance;
                    break;
                case LegacyColorCode.MegaPascalsG:
                    unit = MegapascalsG.Instance;
                    break;
                case LegacyColorCode.MillimetersMercuryG:
                    unit = MillimetersMercuryG.Instance;
                    break;
                case LegacyColorCode.InchesMercuryG:
                    unit = InchesMercuryG.Instance;
                    break;
                case LegacyColorCode.InchesWaterG:
                    unit = InchesWaterG.Instance;
                    break;
                case LegacyColorCode.MetersWaterG:
                    unit = MetersWaterG.Instance;
                    break;

                case LegacyColorCode.WaterPSI:
                    unit = WaterPSI.Instance;
                    break;
                case LegacyColorCode.WaterMils:
                    unit = WaterMils.Instance;
                    break;
                case LegacyColorCode.WaterInches:
                    unit = WaterInches.Instance;
                    break;
                case LegacyColorCode.WaterFeet:
                    unit = WaterFeet.Instance;
                    break;
                case LegacyColorCode.WaterMillimeters:
                    unit = WaterMillimeters.Instance;
                    break;
                case LegacyColorCode.WaterCentimeters:
                    unit = WaterCentimeters.Instance;
                    break;
                case LegacyColorCode.WaterMeters:
                    unit = WaterMeters.Instance;
                    break;

                case LegacyColorCode.ShockGravities:
                    unit = Gravities.Instance;
                    break;
                case LegacyColorCode.ShockMicrogravities:
                    unit = Microgravities.Instance;
                    break;

                case LegacyColorCode.TemperatureOhms:
                    unit = TempOhms.Instance;
                    break;
            }
            // Still null only when no case matched; an unknown code produces no exception.
            return unit;
        }

        /// <summary>
        /// Private to this class, so its values matter only as the integers ToUnit reads. Every
        /// member has exactly one case in that switch, so a new member also needs a case, or ToUnit
        /// returns null for it.
        /// </summary>
        private enum LegacyColorCode
        {
            Pulses = 258,
            State = 259,
            Kelvin = 272,
            DegreesCelsius = 273,
            DegreesRankine = 274,
            DegreesFahrenheit = 275,
            PercentRH = 288,
            WaterVaporConcenration = 304,
            DewPointKelvin = 320,
            DewPointDegreesCelsius = 321,
            DewPointDegreesRankine = 322,
            DewPointDegreesFahrenheit = 323,
            TCVolts = 336,
            TCMillivolts = 337,
            TCMicrovolts = 338,
            Volts = 352,
            Millivolts = 353,
            Microvolts = 354,
            Amps = 368,
            Milliamps = 369,
            Microamps = 370,
            PSIA = 384,
            BarA = 385,
            MillibarA = 386,
            AtmospheresA = 387,
            TorrA = 388,
            PascalsA = 389,
            KiloPascalsA = 390,
            MegaPascalsA = 391,
            MillimetersMercuryA = 392,
            InchesMercuryA = 393,
            InchesWaterA = 394,
            MetersWaterA = 395,
            AltitudeFeetA = 396,
            AltitudeMetersA = 397,
            PSIG = 400,
            BarG = 401,
            MillibarG = 402,
            AtmospheresG = 403,
            TorrG = 404,
            PascalsG = 405,
            KiloPascalsG = 406,
            MegaPascalsG = 407,
            MillimetersMercuryG = 408,
            InchesMercuryG = 409,
            InchesWaterG = 410,
            MetersWaterG = 411,
            WaterPSI = 416,
            WaterMils = 417,
            WaterInches = 418,
            WaterFeet = 419,
            WaterMillimeters = 420,
            WaterCentimeters = 421,
            WaterMeters = 422,
            ShockGravities = 432,
            ShockMicrogravities = 433,
            TemperatureOhms = 496,
            /// <summary>
            /// These three are declared last but have the lowest values, so the enum is not in
            /// numeric order. The switch matches by value, so declaration order does not affect
            /// ToUnit.
            /// </summary>
            pHVolts = 240,
            pHMilliVolts = 241,
            pH = 224
        }
    }
}
