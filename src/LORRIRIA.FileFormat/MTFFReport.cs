using System;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;

namespace LORRIRIA.FileFormat
{
    /// <summary>
    /// A report file: the report and the objects it refers to, kept in the file's own bins.
    /// </summary>
    [Serializable]
    public class MTFFReport : VelleNixFileFormat
    {
        private readonly ByteBinSerializerHelper _helper = new ByteBinSerializerHelper();
        private readonly long _key;

        [NonSerialized]
        private MTReport _report;

        public MTFFReport(MTReport report)
        {
            _report = report;
            _key = _helper.StoreObject(report);
        }

        public MTReport Report
        {
            get { return _report ?? (_report = _helper.FetchReport(_key)); }
        }
    }

    /// <summary>
    /// A report collection file.
    /// </summary>
    [Serializable]
    public class MTFFCollectionReport : VelleNixFileFormat
    {
        public MTFFCollectionReport(MTReportCollection collection)
        {
            Collection = collection;
        }

        public MTReportCollection Collection { get; private set; }
    }
}
