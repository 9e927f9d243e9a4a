/*
 * Presents a repository folder of reports: its report rows, the folder's menu and the commands
 * that act on the selected rows. The rows are built on the first read of Reports from the folder's
 * loaded reports. After that they follow Add and Remove changes of that association on the UI
 * thread. InitializeCommandsInternal adds the folder-delete item and builds the row commands,
 * which share one selection, SelectedSets. Opening, moving, renaming, saving and deleting go
 * through MTDB, UIResponseHelpers and dialogs. A drop on this folder moves reports or, in a
 * recycle bin, asks to delete them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using MTControls.Helpers;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// A folder of reports in the repository.
    /// </summary>
    public class RPTDirectoryViewModel : DBDirectoryViewModel
    {
        /// <summary>
        /// Built in InitializeCommandsInternal and handed to every report row, so all rows share
        /// one command set.
        /// </summary>
        protected CommandsViewModel _childCommands;
        /// <summary>
        /// Null until the first read of Reports; after that, Reports_AssociationChanged keeps it in
        /// step.
        /// </summary>
        private ObservableCollection<ReportDBPreviewViewModel> _reports;
        private CommandViewModel _deleteReportsCommand;

        public RPTDirectoryViewModel(RPTDirectory directory, DirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        public new RPTDirectory Directory
        {
            get { return _directory as RPTDirectory; }
        }

        /// <summary>
        /// The selected reports of the folder.
        /// </summary>
        public ObservableCollection<object> SelectedSets { get; } = new ObservableCollection<object>();

        public virtual ReadOnlyObservableCollection<ReportDBPreviewViewModel> Reports
        {
            get
            {
                // The folder is read from the database only if its reports are not loaded yet. The
                // handler is attached once, because this branch runs only while _reports is null.
                if (_reports == null)
                {
                    if (!Directory.Reports.IsLoaded)
                        MTDB.PopulateFolder(_directory);
                    _reports = new ObservableCollection<ReportDBPreviewViewModel>(Directory.Reports.Select(a => new ReportDBPreviewViewModel(a, _childCommands)).ToList());
                    Directory.Reports.AssociationChanged += Reports_AssociationChanged;
                }
                return new ReadOnlyObservableCollection<ReportDBPreviewViewModel>(_reports);
            }
        }

        public CommandViewModel DeleteReportsCommand
        {
            get
            {
                // Created on first use and reused, so the row commands and any other caller share
                // one instance. It is enabled by CanChange and passes IsRecycleBin to the
                // confirmation.
                return _deleteReportsCommand ?? (_deleteReportsCommand = new CommandViewModel(new RelayCommand(
                    a => UIResponseHelpers.ConfirmReportDelete(SelectedReports.Select(r => r.Report).ToArray(), IsRecycleBin), CanChange), Resources.Delete));
            }
        }

        private ReportDBPreviewViewModel[] SelectedReports
        {
            // Only report rows count; any other object in SelectedSets is left out.
            get { return SelectedSets.OfType<ReportDBPreviewViewModel>().ToArray(); }
        }

        protected override void InitializeCommandsInternal()
        {
            base.InitializeCommandsInternal();
            _menuItems.Add(null);
            // Moves the whole folder to the recycle bin. This needs CanDeleteFolder and the
            // move/delete permission, but no selection.
            _menuItems.Add(new CommandViewModel(new RelayCommand(a => MTDB.MoveReportFolderToRecycleBin(Directory),
                a => CanDeleteFolder && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports)), Resources.DeleteFolder));

            // Rename needs exactly one selected item as well as CanChange.
            _childCommands = new CommandsViewModel(
                new CommandViewModel(new RelayCommand(a => OpenReports(), Open_CanExecute), Resources.OpenReport),
                null,
                new CommandViewModel(new RelayCommand(a => MoveReports(), Move_CanExecute), Resources.MoveToFolder),
                new CommandViewModel(new RelayCommand(a => RenameReport(), a => SelectedSets.Count == 1 && CanChange(a)), Resources.RenameReport),
                new CommandViewModel(new RelayCommand(a => SaveToFile(), SaveToFile_CanExecute), Resources.SaveToFile),
                null,
                DeleteReportsCommand);
        }

        private void SaveToFile()
        {
            // SaveToFile_CanExecute allows this only when exactly one item is selected, so index 0
            // is that item.
            var report = SelectedReports[0].GetReport();
            // Read before UISave so that they can be restored below if the report is open.
            var destination = report.LastSaveDestination;
            var location = report.LastSaveLocation;
            bool modified = report.Modified;
            UIResponseHelpers.UISave(report);
            if (!MainWindow.OpenReports.Contains(report))
                report.PurgeFromCache(); // opened later, it is read again and saves to the repository
            else
            {
                // the open report goes on saving to the repository, where its edits are still unsaved
                report.LastSaveDestination = destination;
                report.LastSaveLocation = location;
                report.Modified = modified;
            }
        }

        protected override DBDirectoryViewModel CreateViewModelChild(LORRIRIA.Database.Directory child)
        {
            // A recycle-bin child gets its own view model; any other child is cast to
            // RPTDirectory.
            if (child is RPTRecycleDirectory)
                return new RPTRecycleDirectoryViewModel((RPTDirectory)child, this);
            return new RPTDirectoryViewModel((RPTDirectory)child, this);
        }

        protected virtual bool Open_CanExecute(object obj)
        {
            // Opening needs a selection and an unexpired trial, but no permission.
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired;
        }

        protected virtual bool Move_CanExecute(object obj)
        {
            return CanChange(obj);
        }

        protected virtual bool SaveToFile_CanExecute(object obj)
        {
            return SelectedSets.Count == 1 && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.SavePrintDatasets); // as Save As asks
        }

        private bool CanChange(object obj)
        {
            // Shared by move, rename and delete: needs a selection, an unexpired trial and the
            // move/delete permission.
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports);
        }

        private void OpenReports()
        {
            var window = Application.Current.MainWindow as MainWindow;
            foreach (var model in SelectedReports)
            {
                // Each report is opened on its own, so one that fails to load is logged and the
                // rest still open.
                try
                {
                    window.OpenReport(model.GetReport());
                }
                catch (Exception exc)
                {
                    window.AppendLogError(new MTError(Resources.UnableToLoadReport, exc, null, exc.Message));
                }
            }
        }

        private void MoveReports()
        {
            var window = new TreeViewSelectWindow(false, true) { AllowDeletedItemsSelection = false };
            // The picked folder's own CopyObjectsHere decides the outcome. When that folder is a
            // report recycle bin, the reports are offered for deletion instead of being moved.
            if (window.ShowDialog() == true && window.SelectedDirectory != null) // OK with no folder picked moves nothing
                window.SelectedDirectory.CopyObjectsHere(SelectedReports);
        }

        private void RenameReport()
        {
            var report = SelectedReports[0].Report;
            if (MainWindow.OpenReports.Any(m => m.DatabaseKey == report.ReportID || m.Children.DatabaseKey == report.CollectionID)) // the rename stores the channels it shares
            {
                MessageBox.Show(string.Format(Resources.ReportCannotBeRenamedWhileOpenFormat, report.Title));
                return;
            }
            var input = new InputDialog(Resources.EnterNewReportNameColon, Resources.RenameReport, report.Title);
            if (input.ShowDialog() != true)
                return;
            // A blank name shows a message and ends the rename; the dialog does not reopen.
            if (string.IsNullOrWhiteSpace(input.Input))
                MessageBox.Show(Resources.ReportNameCannotBeEmpty);
            else
            {
                // The database is updated first and the folder's row afterwards.
                MTDB.ChangeReportTitle(report.ReportID, input.Input);
                report.Title = input.Input; // the folder's own copy of the row shows the new title
            }
        }

        private void Reports_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            var report = e.Element as Report;
            Application.Current.Dispatcher.BeginInvoke(new Action(() => // a workflow stores it holding the repository's lock, as a download stores a dataset
            {
                // Only Add and Remove change the list; any other action leaves it alone. A removed
                // row is found by the same Report reference.
                if (e.Action == CollectionChangeAction.Add)
                    _reports.Add(new ReportDBPreviewViewModel(report, _childCommands));
                else if (e.Action == CollectionChangeAction.Remove)
                    _reports.Remove(_reports.First(a => a.Report == report));
            }));
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            // The dragged folder must itself be a report folder and must pass the base checks, the
            // trial check and the move/delete permission.
            return base.CanCopyHere(folder) && folder is RPTDirectoryViewModel
                && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports);
        }

        public override void CopyObjectsHere(System.Collections.Generic.IEnumerable<object> o)
        {
            // Objects in the drop that are not report rows are ignored.
            var reports = o.OfType<ReportDBPreviewViewModel>().Select(a => a.Report).ToArray();
            if (IsRecycleBin) // a drop on the recycle bin deletes, as the dataset recycle bin's does
                UIResponseHelpers.ConfirmReportDelete(reports);
            else
                MTDB.MoveReports(reports, Directory);
        }
    }
}
