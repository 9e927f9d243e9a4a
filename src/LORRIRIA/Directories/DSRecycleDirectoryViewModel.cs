/*
 * View model for the recycle bin of datasets. It adds menu commands to empty the bin and to
 * restore everything, plus a child command that restores only the selected datasets. Datasets
 * dropped on it go through delete confirmation, and folders dropped on it are moved into the bin.
 * It cannot be opened, cannot create child folder view models or accept new folders, and its move
 * command never executes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LORRIRIA.Database;
using System.Transactions;
using LORRIRIA.Properties;
using LORRIRIA.Helper_Classes;
using MTControls.Helpers;
using MTControls;
using LORRIRIA.Security;

namespace LORRIRIA.DirectoryClasses
{
    public partial class DSRecycleDirectoryViewModel:DSDirectoryViewModel
    {
        protected override void InitializeCommandsInternal()
        {
            // Datasets are permanently deleted only after the user answers Yes; answering No
            // leaves the bin untouched.
            CommandViewModel empty = new CommandViewModel(
                new RelayCommand(a =>
                {
                    if (MessageBox.Show(Resources.PermDeleteConfirmation, Resources.AreYouSure, MessageBoxButton.YesNo)
                        == MessageBoxResult.Yes)
                        MTDB.EmptyDeletedDatasets();
                }, CanEmpty)
                , Resources.EmptyDeletedItems);
            // Ties the command's Name to the EmptyDeletedItems resource key, as is done for each
            // command below.
            LocalizationHelpers.BindLocalizedStringToObject(empty, "EmptyDeletedItems", "Name");
            _menuItems.Add(empty);
            // Restoring everything reuses CanEmpty, so it is enabled under exactly the same
            // conditions as emptying.
            CommandViewModel restore = new CommandViewModel(
            new RelayCommand(a =>
            {
                MTDB.RestoreDeletedDatasets();
            }
                , CanEmpty), Resources.RestoreDeletedItems);
            LocalizationHelpers.BindLocalizedStringToObject(restore, "RestoreDeletedItems", "Name");
            _menuItems.Add(restore);                
            CommandViewModel restoreSelected = new CommandViewModel(new RelayCommand(var =>
            {
                MTDB.RestoreDeletedDatasets(SelectedSets.Select(a => a.Dataset).ToArray());
            }, CanRestore), Resources.Restore);
            LocalizationHelpers.BindLocalizedStringToObject(restoreSelected, "Restore", "Name");
            _childCommands = new CommandsViewModel(restoreSelected, DeleteDatasetsCommand);
        }
        protected override DBDirectoryViewModel CreateViewModelChild(Database.Directory child)
        {
            throw new NotImplementedException(ExceptionsRes.RecycleBinsCannotHaveSubfolders);
        }
        protected override bool CanOpen(object sender)
        {
            return false;
        }
        /// <summary>
        /// True only when the trial is not expired, the user has the move/delete permission, and
        /// the bin holds at least one dataset or child folder; for example, 0 datasets and 2
        /// children still returns true.
        /// </summary>
        private bool CanEmpty(object nullObj)
        {
            if (!Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets))
            {
                if(Directory.Datasets.Count > 0)
                    return true;
                return Children.Count > 0;
            }
            return false;
        }
        protected override System.Uri IconURI
        {
            get
            {
                return new Uri("pack://application:,,,/Resources/Folders/FolderRecycle.png", UriKind.Absolute);
            }
        }
        public override bool IsRecycleBin
        {
            get
            {
                return true;
            }
        }
        public override bool CanAddFolder
        {
            get
            {
                return false;
            }
        }
        public override string PreviewText
        {
            get
            {
                return Resources.DeletePreviewText;
            }
        }
        /// <summary>
        /// Datasets dropped here go to delete confirmation instead of being copied; every dropped
        /// object must be a DatasetPreviewViewModel, or the lazy cast throws once the sequence is
        /// enumerated.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            var dataSets = o.Cast<DatasetPreviewViewModel>();
            UIResponseHelpers.ConfirmDatasetDelete(dataSets.Select(a => a.Dataset), false);
        }
        protected override bool Move_CanExecute(object obj)
        {
            return false;
        }
        /// <summary>
        /// Folders are moved into the bin one at a time; a folder view model that is not a
        /// DBDirectoryViewModel makes the cast throw.
        /// </summary>
        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folders)
        {
            foreach (var f in folders)
            {
                MTDB.MoveDSFolderToRecycle(((DBDirectoryViewModel)f).Directory as DSDirectory);
            }
        }
        /// <summary>
        /// Requires an unexpired trial, the move/delete permission and at least one selected
        /// dataset.
        /// </summary>
        private bool CanRestore(object a)
        {
            if (!Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets))
                return this.SelectedSets.Count > 0;
            return false;            
        }
    }
}
