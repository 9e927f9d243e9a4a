namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Where a humidity ratio math channel takes its temperature from.
    /// </summary>
    public enum TemperatureSource
    {
        Channels,
        LCS,
    }

    /// <summary>
    /// Where a humidity ratio math channel takes its pressure from: a fixed value or a channel.
    /// </summary>
    public enum PressureSource
    {
        Value,
        Channel,
    }

    /// <summary>
    /// How a math channel lines up readings of datasets logged at different times.
    /// </summary>
    public enum AveragingMode
    {
        Previous,
        Interpolation,
    }
}
