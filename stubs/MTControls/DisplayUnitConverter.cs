// Stand-in for the maker's MTControls library: DisplayUnitConverter, between WPF units and the units shown to the user.
using System.Globalization;

namespace MTControls
{
    /// <summary>
    /// Converts device-independent units (1/96 inch) to centimetres where the region is metric, inches elsewhere.
    /// </summary>
    public static class DisplayUnitConverter
    {
        private static double UnitsPerDisplayUnit
        {
            get { return RegionInfo.CurrentRegion.IsMetric ? 96.0 / 2.54 : 96.0; }
        }

        public static double Convert(double value)
        {
            return value / UnitsPerDisplayUnit;
        }

        public static double ConvertBack(double value)
        {
            return value * UnitsPerDisplayUnit;
        }
    }
}
