using MTCommon;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// How the change over time is taken: from the first and last values, or from a least-squares line.
    /// </summary>
    public enum LineFitMethod
    {
        [LocalizableDescription("LeastSquares", typeof(Properties.Resources))]
        LeastSquares,
        [LocalizableDescription("Absolute", typeof(Properties.Resources))]
        Absolute
    }
}
