/*
 * Mirrors an observable list of report collections opened from files as child view models of one
 * fixed folder. The constructor wraps each collection already in the list. A CollectionChanged
 * handler then removes the child of every dropped collection and adds one for every new
 * collection. The folder is read-only: it accepts no drops, and both copy methods throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using LORRIRIA.Properties;
using LORRIRIA.Reports;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// The folder of the report collections opened from files.
    /// </summary>
    public class RPTCollectionFileDirectoryViewModel : DirectoryViewModel
    {
        private readonly ObservableCollection<DirectoryViewModel> _children = new ObservableCollection<DirectoryViewModel>();

        public RPTCollectionFileDirectoryViewModel(ObservableCollection<MTReportCollection> collections)
            : base(null)
        {
            Name = Resources.FileReportCollections;
            // Subscribing before the loop means a collection added later is still picked up.
            collections.CollectionChanged += Collections_CollectionChanged;
            foreach (var collection in collections)
                _children.Add(new ReportCollectionViewModel(collection, this));
        }

        public override ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            // Each read makes a new read-only wrapper over the same live child list, so it shows
            // later additions and removals.
            get { return new ReadOnlyObservableCollection<DirectoryViewModel>(_children); }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        private void Collections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (MTReportCollection collection in e.OldItems ?? new MTReportCollection[0])
                _children.Remove(_children.OfType<ReportCollectionViewModel>().First(a => a.Collection == collection));
            foreach (MTReportCollection collection in e.NewItems ?? new MTReportCollection[0])
            {
                _children.Add(new ReportCollectionViewModel(collection, this));
                // Expands the folder so that a newly opened collection is visible at once.
                IsExpanded = true;
            }
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false;
        }

        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folder)
        {
            throw new NotSupportedException();
        }

        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            throw new NotSupportedException();
        }
    }
}
