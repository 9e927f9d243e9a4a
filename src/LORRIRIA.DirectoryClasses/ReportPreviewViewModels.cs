using System;
using LORRIRIA.Database;
using LORRIRIA.Reports;
using MTCommon;
using MTCommon.Extensions;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// A report of a repository folder, as the folder lists it.
    /// </summary>
    public class ReportDBPreviewViewModel : NotifyPropertyChangedBase, Helper_Classes.IDragPreviewImage
    {
        public ReportDBPreviewViewModel(Report report, CommandsViewModel childCommands)
        {
            Report = report;
            CommandsVM = childCommands;
            report.PropertyChanged += (sender, e) => OnPropertyChanged(e.PropertyName);
        }

        public CommandsViewModel CommandsVM { get; private set; }

        public Report Report { get; private set; }

        public string Title => Report.Title;

        public System.Windows.Media.ImageSource PreviewImage => null;

        public string PreviewName => Title; // named in the drag preview, as a dataset is

        public DateTime Modified => Report.Modified.FromUTCBinary();

        /// <summary>
        /// The report itself, loaded from the repository.
        /// </summary>
        public MTReport GetReport()
        {
            return Report.Fetch(Report.ReportID);
        }
    }

    /// <summary>
    /// A report of a collection opened from a file, as the collection lists it.
    /// </summary>
    public class ReportFilePreviewViewModel
    {
        public ReportFilePreviewViewModel(ReportFileDB report)
        {
            Report = report;
        }

        public ReportFileDB Report { get; private set; }
    }
}
