/*
 * Makes a report directory view model act as a recycle bin. Its menu gets commands to empty the
 * bin or restore everything, and its child commands restore the selected reports or delete them.
 * Opening, moving and saving reports are turned off, and no subfolders can be added or created.
 * Folders dropped here are moved into the bin through MTDB. Emptying and restoring require an
 * unexpired trial, the MoveDeleteReports permission and, for the menu commands, a bin that holds
 * something.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Database;
using System.Windows;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;

namespace LORRIRIA.DirectoryClasses
{
    public partial class RPTRecycleDirectoryViewModel : RPTDirectoryViewModel
    {
        /// <summary>
        /// Builds both menu commands and the child commands; each Name is bound to a localization
        /// key so the header follows the current language. Both menu entries share CanEmpty as
        /// their enable test.
        /// </summary>
        protected override void InitializeCommandsInternal()
        {
            // Empty
            CommandViewModel deleteCommand = new CommandViewModel(new MTControls.Helpers.RelayCommand(val => PermanentDelete(), val => CanEmpty), Properties.Resources.EmptyDeletedItems);
            LocalizationHelpers.BindLocalizedStringToObject(deleteCommand, LocalizationConstants.EmptyDeletedItems_Header, "Name");

            // Restore
            CommandViewModel restoreCommand = new CommandViewModel(new MTControls.Helpers.RelayCommand(val => Restore(), val => CanEmpty), Properties.Resources.RestoreDeletedItems);
            LocalizationHelpers.BindLocalizedStringToObject(restoreCommand, LocalizationConstants.RestoreDeletedItems_Header, "Name");

            // Add commands
            _menuItems.Add(deleteCommand);
            _menuItems.Add(restoreCommand);

            // Restore these items
            CommandViewModel restore = new CommandViewModel(new MTControls.Helpers.RelayCommand(var => MTDB.RestoreDeletedReports(SelectedSets.OfType<ReportDBPreviewViewModel>().Select(a => a.Report).ToArray()), CanRestore), Properties.Resources.Restore);
            LocalizationHelpers.BindLocalizedStringToObject(restore, LocalizationConstants.RestoreReports_Header, "Name");
            // The restore command is paired with the inherited DeleteReportsCommand for items
            // inside the bin.
            _childCommands = new CommandsViewModel(restore, DeleteReportsCommand);
        }

        protected override DBDirectoryViewModel CreateViewModelChild(Database.Directory child)
        {
            // Every attempt to build a child folder view model throws, so the bin never shows
            // subfolders.
            throw new NotImplementedException(Properties.ExceptionsRes.RecycleBinsCannotHaveSubfolders);
        }

        // Overrides
        protected override bool Open_CanExecute(object obj) // Restricts opening reports in the recycle bin.
        {
            return false;
        }

        protected override bool Move_CanExecute(object obj) // Same as above.
        {
            return false;
        }

        protected override bool SaveToFile_CanExecute(object obj)// Same as above
        {
            return false;
        }

        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folders)
        {
            // Each folder is cast to RPTDirectoryViewModel, so any other folder type throws
            // InvalidCastException. Dropped folders are moved to the bin, not copied.
            foreach (var folder in folders)
            {
                MTDB.MoveReportFolderToRecycleBin(((RPTDirectoryViewModel)folder).Directory);

            }
        }

        protected override Uri IconURI
        {
            // The icon is read from a file next to the application (siteoforigin), not from
            // embedded resources.
            get { return new Uri("pack://siteoforigin:,,,/Resources/deleted.ico", UriKind.Absolute); }
        }


        // When dragged, sub-items in a recycle bin cannot be moved.
        public override bool IsRecycleBin
        {
            get { return true; }
        }

        // Equivalent to overriding the AddFolder function to return false.
        public override bool CanAddFolder
        {
            get { return false; }
        }

        // Guidance text on hover
        public override string PreviewText
        {
            get
            {
                return Properties.Resources.DeletePreviewText;
            }
        }

        // Helper Functions
        private void PermanentDelete()
        {
            // Only a Yes answer continues; No or closing the box leaves the bin unchanged.
            if (MessageBox.Show(Properties.Resources.PermDeleteConfirmation, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            MTDB.EmptyDeletedReports();
        }

        private bool CanEmpty
        {
            // Example: trial valid, permission granted, 0 reports and 1 child folder gives true;
            // with 0 of both it gives false.
            get { return !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports) && (Reports.Count > 0 || Children.Count > 0); }
        }

        // Restore everything in the recycle bin
        private void Restore()
        {
            // Called with no arguments, unlike the selected-items restore.
            MTDB.RestoreDeletedReports();
        }

        // Whether the selected reports can be restored
        private bool CanRestore(object a)
        {
            // Unlike CanEmpty, this depends on the current selection, not on the bin's contents.
            return !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports) && SelectedSets.Count > 0;
        }
    }
}
