/*
 * A directory view model that holds search results instead of stored folders. Reports is a
 * read-only view over SearchReports, and replacing SearchReports raises change notifications for
 * both properties. It cannot create children, add folders or accept copies, and its Directory is
 * always null.
 */
using System;
using LORRIRIA.Database;
using System.Collections.ObjectModel;
using LORRIRIA.Helper_Classes;
using MTControls.Helpers;

namespace LORRIRIA.DirectoryClasses
{
    public partial class RPTSearchResultsViewModel : RPTDirectoryViewModel
    {
        private string _Name;
        private ObservableCollection<ReportDBPreviewViewModel> _SearchReports = new ObservableCollection<ReportDBPreviewViewModel>();

        public CommandsViewModel ChildCommands { get { return _childCommands; } }

        public override string Name
        {
            get { return _Name; }
            set
            {
                // Setting the same name again raises no notification.
                if (value == _Name)
                    return;
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        protected override DBDirectoryViewModel CreateViewModelChild(Database.Directory child)
        {
            throw new NotImplementedException(Properties.ExceptionsRes.CannotHaveChildren);
        }
        public override bool CanAddFolder { get { return false; } }

        public Database.DSDirectory Directory
        {
            get { return null; }
        }

        public ObservableCollection<ReportDBPreviewViewModel> SearchReports
        {
            get { return _SearchReports; }
            set
            {
                if (value == _SearchReports)
                    return;
                _SearchReports = value;
                OnPropertyChanged("SearchReports");
                // Reports is built from _SearchReports, so its bindings must also be told to
                // refresh.
                OnPropertyChanged("Reports");
            }
        }

        /// <summary>
        /// A new read-only wrapper is made on each read; it shows later item changes, but swapping
        /// the collection only appears through the notifications above.
        /// </summary>
        public override System.Collections.ObjectModel.ReadOnlyObservableCollection<ReportDBPreviewViewModel> Reports { get { return new ReadOnlyObservableCollection<ReportDBPreviewViewModel>(_SearchReports); } }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false;
        }
    }
}
