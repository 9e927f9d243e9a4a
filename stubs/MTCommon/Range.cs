// Stand-in for the maker's MTCommon library: a closed range of values.
using System;

namespace MTCommon
{
    /// <summary>
    /// A minimum and a maximum.
    /// </summary>
    [Serializable]
    public struct Range
    {
        public Range(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double Minimum { get; set; }

        public double Maximum { get; set; }
    }
}
