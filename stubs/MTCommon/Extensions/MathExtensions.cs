// Stand-in for the maker's MTCommon library: numeric helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MTCommon.Extensions
{
    public static class MathExtensions
    {
        /// <summary>
        /// The modulus, always between 0 and <paramref name="divisor"/> - 1.
        /// </summary>
        public static int Mod(this int value, int divisor)
        {
            int result = value % divisor;
            return result < 0 ? result + divisor : result;
        }

        /// <summary>
        /// Rounds to <paramref name="digits"/> decimal places (at most 15).
        /// </summary>
        public static double Round(this double value, int digits)
        {
            return Math.Round(value, Math.Max(0, Math.Min(15, digits)));
        }

        /// <summary>
        /// The sample standard deviation.
        /// </summary>
        public static double StandardDeviation(this IEnumerable<double> values)
        {
            List<double> list = values.ToList();
            if (list.Count < 2)
                return 0;
            double mean = list.Average();
            return Math.Sqrt(list.Sum(v => (v - mean) * (v - mean)) / (list.Count - 1));
        }

        /// <summary>
        /// Whether bit number <paramref name="bit"/> is set.
        /// </summary>
        public static bool BitTest(this int value, int bit)
        {
            return (value & (1 << bit)) != 0;
        }
    }
}
