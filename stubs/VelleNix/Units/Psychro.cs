// Stand-in for the maker's VelleNix device SDK: humidity relations (Magnus formula).
using System;

namespace VelleNix.Units
{
    internal static class Psychro
    {
        private const double A = 17.62, B = 243.12;

        /// <summary>Relative humidity (%) to dew point (C), or dew point to relative humidity when fromDewPoint.</summary>
        public static double Convert(double value, bool fromDewPoint, double tempC)
        {
            double t = A * tempC / (B + tempC);
            if (fromDewPoint)
                return 100 * System.Math.Exp(A * value / (B + value) - t);
            double g = System.Math.Log(System.Math.Max(value, 1e-9) / 100) + t;
            return B * g / (A - g);
        }

        /// <summary>Water vapour (g/m3) in saturated air at a temperature (C).</summary>
        public static double AbsoluteAt100(double tempC)
        {
            return 6.112 * System.Math.Exp(A * tempC / (B + tempC)) * 100 * 2.1674 / (273.15 + tempC);
        }
    }
}
