// Stand-in for the maker's MTCommon library: the rounding of a channel as a value.
using System;

namespace MTCommon.Extensions
{
    /// <summary>
    /// Number of decimal places a reading is rounded to.
    /// </summary>
    public enum Rounding
    {
        Whole,
        Tenths,
        Hundredths,
        Thousandths,
        TenThousandths
    }

    public static class RoundingValue
    {
        public static Rounding GetRounding(int decimalPlaces)
        {
            return (Rounding)Math.Max((int)Rounding.Whole, Math.Min((int)Rounding.TenThousandths, decimalPlaces));
        }
    }
}
