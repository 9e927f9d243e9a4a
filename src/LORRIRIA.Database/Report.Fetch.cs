using LORRIRIA.Reports;
using LORRIRIA.Server.DataServer;

namespace LORRIRIA.Database
{
    public partial class Report
    {
        /// <summary>
        /// The report stored under the key, loaded once and shared.
        /// </summary>
        public static MTReport Fetch(long key)
        {
            return DataCache.Report.GetOrAdd(key, () => MTDB.GetReport(key));
        }
    }

    /// <summary>
    /// The dataset views stored in the repository.
    /// </summary>
    public static class DataView
    {
        /// <summary>
        /// The view stored under the key, loaded once and shared.
        /// </summary>
        public static Reports.DSViewStates.ViewStateBase Fetch(long key)
        {
            return DataCache.DataView.GetOrAdd(key, () => MTDB.GetDatasetViewState(key));
        }
    }

    /// <summary>
    /// The values of <see cref="Report.Type"/> that mark a report's role in a folder.
    /// </summary>
    public static class RPTType
    {
        /// <summary>
        /// The header report of a report collection.
        /// </summary>
        public const long Header = (long)ReportType.CollectionHeader;
    }
}
