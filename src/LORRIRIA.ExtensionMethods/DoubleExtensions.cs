using System;
using System.Globalization;

namespace LORRIRIA.ExtensionMethods
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Rounds a value to the number of decimals of a step (e.g. 0.25 keeps two decimals).
        /// </summary>
        public static double RemoveExtraDigits(this double value, double step)
        {
            string text = ((decimal)step).ToString(CultureInfo.InvariantCulture);
            int point = text.IndexOf('.');
            return Math.Round(value, point < 0 ? 0 : Math.Min(15, text.Length - point - 1));
        }
    }
}
