/*
 * Builds this exporter for one report, passing the report to the base constructor.
 */
using LORRIRIA.Reports;

namespace LORRIRIA.Exporters
{
    public sealed partial class OpenXmlExporter
    {
        public OpenXmlExporter(MTReport report)
            : base(report)
        {
        }
    }
}
