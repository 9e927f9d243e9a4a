using System;
using LORRIRIA.Database;
using MTCommon;
using MTCommon.Extensions;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// What a report collection keeps of each of its reports to list it without loading it.
    /// </summary>
    [Serializable]
    public class ReportFileDB : NotifyPropertyChangedBase
    {
        private readonly MTReportCollection _collection;
        private string _title;
        private DateTime _modified;

        private ReportFileDB(MTReportCollection collection, long reportID, ReportType type)
        {
            _collection = collection;
            ReportID = reportID;
            Type = type;
        }

        /// <summary>
        /// The key the collection keeps the report under.
        /// </summary>
        public long ReportID { get; private set; }

        public ReportType Type { get; private set; }

        public DateTime Created { get; private set; }

        public string Title
        {
            get { return _title; }
            private set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public DateTime Modified
        {
            get { return _modified; }
            private set
            {
                _modified = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The entry of a repository report at the given place in the collection.
        /// </summary>
        public static ReportFileDB Construct(Report report, MTReportCollection collection, int index)
        {
            return new ReportFileDB(collection, report.ReportID, (ReportType)report.Type)
            {
                Title = report.Title,
                Created = report.Created.FromUTCBinary(),
                Modified = report.Modified.FromUTCBinary()
            };
        }

        /// <summary>
        /// Takes the title and time of the report as it was saved.
        /// </summary>
        public void Update(MTReport report)
        {
            Title = report.Title;
            Modified = report.ModifiedDate;
        }

        /// <summary>
        /// The report, loaded from the collection.
        /// </summary>
        public MTReport GetReport()
        {
            return _collection.GetReport(this);
        }
    }
}
