using System;
using VelleNix;

namespace LORRIRIA.ExtensionMethods
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Rounds a value to the number of decimals of a step (e.g. 0.25 keeps two decimals).
        /// </summary>
        public static double RemoveExtraDigits(this double value, double step)
        {
            return Math.Round(value, step.GetPrecision());
        }
    }
}
