using System.Collections.Generic;
using System.Linq;
using VelleNix;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;

namespace LORRIRIA
{
    internal static partial class Extensions
    {
        /// <summary>
        /// Brings new readings of a dataset into view on the open graphs that follow it live (autoscrolling); the graph's
        /// scroll and vertical-lock restrictions keep its width and its vertical range.
        /// </summary>
        internal static void GraphDataset(this Dataset dataset, IList<Device.ReadingValue> readings)
        {
            if (readings.Count == 0)
                return;
            foreach (MTGraph graph in MainWindow.OpenReports.OfType<MTGraph>().Where(g => g.IsHorizontalAutoscrolling))
            {
                if (graph.Children.OfType<DatasetViewState>().Any(v => v.Dataset == dataset))
                    graph.ZoomAll();
            }
        }
    }
}
