/*
 * View model that presents a report collection as a folder: its name is the title of the
 * collection's header report, and Reports mirrors every non-header preview in the collection.
 * Dropped report previews are added to the collection, while folders cannot be copied in and no
 * child folders are exposed. The report list is built lazily on the first read of Reports, and
 * only from then on is it kept in step through the collection's change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Database;
using System.Collections.ObjectModel;
using LORRIRIA.Reports;
using System.Windows;
using LORRIRIA.Properties;
using System.Collections.Specialized;

namespace LORRIRIA.DirectoryClasses
{
    public class ReportCollectionViewModel : DirectoryViewModel, ICollectionViewModel
    {
        private MTReportCollection _collection;
        private PhantomReport _header;
        private ObservableCollection<ReportFilePreviewViewModel> _sets;
        public ReportCollectionViewModel(MTReportCollection collection, RPTCollectionFileDirectoryViewModel parent)
            : base(parent)
        {
            _collection = collection;
            // The collection must contain a header preview, or First throws; if that report is not
            // a PhantomReport, the as-cast leaves _header null.
            _header = collection.Previews.First(a => a.Type == ReportType.CollectionHeader).GetReport() as PhantomReport;
        }
        public virtual ReadOnlyObservableCollection<ReportFilePreviewViewModel> Reports
        {
            get
            {
                // Built and subscribed once; later reads return a new read-only wrapper over the
                // same list, so later changes still reach existing bindings.
                if (_sets == null)
                {
                    _sets = new ObservableCollection<ReportFilePreviewViewModel>(
                        _collection.Previews.Where(a => a.Type != ReportType.CollectionHeader)
                        .Select(a => new ReportFilePreviewViewModel(a)));
                    _collection.Previews.CollectionChanged += Previews_CollectionChanged;
                }
                return new ReadOnlyObservableCollection<ReportFilePreviewViewModel>(_sets);
            }
        }
        /// <summary>
        /// Added non-header reports get new view models, and each removed report has its matching
        /// view model removed, with First throwing if none matches. Replace, Move and Reset are not
        /// handled, and they only break into an attached debugger.
        /// </summary>
        void Previews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var report in e.NewItems.Cast<ReportFileDB>().Where(a => a.Type != ReportType.CollectionHeader))
                        _sets.Add(new ReportFilePreviewViewModel(report));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (ReportFileDB report in e.OldItems)
                    {
                        var v = _sets.First(a => a.Report == report);
                        _sets.Remove(v);
                    }
                    break;
                default:
                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Debugger.Break();
                    break;
            }
        }
        public MTReportCollection Collection
        {
            get { return _collection; }
        }
        public override string Name
        {
            get { return _header.Title; }
            set
            {
                // Renaming changes only the in-memory header title; it is written to storage in
                // CompleteNameEdit.
                if (value == _header.Title) return;
                _header.Title = value;
                OnPropertyChanged("Name");
            }
        }
        protected override void CompleteNameEdit()
        {
            _header.Save();
        }
        public override int Offset
        {
            get { return 6; }
        }
        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false;
        }
        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folder)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Only ReportDBPreviewViewModel items are added to the collection; any other dropped
        /// object is skipped.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            object rpt = null;
            foreach (var item in o)
            {
                rpt = item;
                if (rpt is ReportDBPreviewViewModel)
                    _collection.AddReport(rpt as ReportDBPreviewViewModel);
            }
        }
        protected override System.Uri IconURI
        {
            get { return new Uri("pack://application:,,,/Resources/Reports/100_REPORT_COLLECTION.png", UriKind.Absolute); }
        }
        public override string PreviewText
        {
            get
            {
                return String.Format(Resources.AddToCollectionPreviewTextFormat, this.Name);
            }
        }
        public override ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            get
            {
                return null;
            }
        }
    }
}
