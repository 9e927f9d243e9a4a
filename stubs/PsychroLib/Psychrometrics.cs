// Stand-in for the PsychroLib library: the psychrometric equations of the ASHRAE Handbook (SI units).
using System;

namespace PsychroLib
{
    public enum UnitSystem
    {
        SI,
    }

    /// <summary>
    /// Psychrometric calculations; temperatures in °C, pressures in Pa, humidity ratio in kg/kg.
    /// </summary>
    public class Psychrometrics
    {
        private const double MinHumRatio = 1e-7;
        private const double TripleTemperature = 0.01;

        public Psychrometrics(UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
        }

        public UnitSystem UnitSystem { get; private set; }

        /// <summary>Saturation vapour pressure over water or, below the triple point, over ice (ASHRAE 2017 ch. 1 eq. 5 and 6).</summary>
        public double GetSatVapPres(double tDryBulb)
        {
            double t = tDryBulb + 273.15;
            double ln = tDryBulb < TripleTemperature
                ? -5.6745359E+03 / t + 6.3925247 - 9.6778430E-03 * t + 6.2215701E-07 * t * t + 2.0747825E-09 * t * t * t - 9.4840240E-13 * t * t * t * t + 4.1635019 * Math.Log(t)
                : -5.8002206E+03 / t + 1.3914993 - 4.8640239E-02 * t + 4.1764768E-05 * t * t - 1.4452093E-08 * t * t * t + 6.5459673 * Math.Log(t);
            return Math.Exp(ln);
        }

        /// <summary>Humidity ratio of saturated air (ASHRAE 2017 ch. 1 eq. 23).</summary>
        public double GetSatHumRatio(double tDryBulb, double pressure)
        {
            double satVapPres = GetSatVapPres(tDryBulb);
            return Math.Max(0.621945 * satVapPres / (pressure - satVapPres), MinHumRatio);
        }

        /// <summary>Humidity ratio from dry-bulb and wet-bulb temperatures (ASHRAE 2017 ch. 1 eq. 33 and 35).</summary>
        public double GetHumRatioFromTWetBulb(double tDryBulb, double tWetBulb, double pressure)
        {
            if (tWetBulb > tDryBulb)
                throw new ArgumentOutOfRangeException("tWetBulb", "Wet bulb temperature is above dry bulb temperature");

            double wsStar = GetSatHumRatio(tWetBulb, pressure);
            double humRatio = tWetBulb >= 0
                ? ((2501 - 2.326 * tWetBulb) * wsStar - 1.006 * (tDryBulb - tWetBulb)) / (2501 + 1.86 * tDryBulb - 4.186 * tWetBulb)
                : ((2830 - 0.24 * tWetBulb) * wsStar - 1.006 * (tDryBulb - tWetBulb)) / (2830 + 1.86 * tDryBulb - 2.1 * tWetBulb);
            return Math.Max(humRatio, MinHumRatio);
        }

        /// <summary>Relative humidity (0 to 1) from the humidity ratio (ASHRAE 2017 ch. 1 eq. 20 and 12).</summary>
        public double GetRelHumFromHumRatio(double tDryBulb, double humRatio, double pressure)
        {
            double vapPres = pressure * Math.Max(humRatio, MinHumRatio) / (0.621945 + Math.Max(humRatio, MinHumRatio));
            return Math.Min(Math.Max(vapPres / GetSatVapPres(tDryBulb), 0), 1);
        }
    }
}
