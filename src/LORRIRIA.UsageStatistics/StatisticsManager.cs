using System;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// The usage statistics of this installation, loaded from the repository on first use.
    /// </summary>
    public static class StatisticsManager
    {
        private static readonly Lazy<UsageStatistics> usageStats = new Lazy<UsageStatistics>(() => UsageStatistics.Load() ?? new UsageStatistics());

        public static UsageStatistics UsageStats
        {
            get { return usageStats.Value; }
        }
    }
}
