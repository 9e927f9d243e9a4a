using VelleNix;

namespace LORRIRIA.Reports.Statistics
{
    public partial class MTStatisticsView
    {
        /// <summary>Create an empty statistics report with the default statistics</summary>
        public MTStatisticsView()
            : this((MTReport)null)
        {
        }

        /// <summary>Create a statistics report of a dataset with the default statistics</summary>
        public MTStatisticsView(Dataset dataset)
            : this(true)
        {
            AddDataset(dataset);
            FinalizeInit();
        }
    }
}
