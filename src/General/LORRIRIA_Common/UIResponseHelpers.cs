using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LORRIRIA.Reports;
using System.Windows.Input;
using System.Windows;
using System.IO;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Exporters;
using LORRIRIA.Security;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Contains methods that will prompt the user with messages and return the expected result.
    /// </summary>
    static class UIResponseHelpers
    {
        /// <summary>
        /// Null title throws from Regex.Replace. Dots are not in the invalid set, so they are only
        /// touched at the end of the name.
        /// </summary>
        public static string SanitizeStringForFileName(string title)
        {
            string invalidChars = System.Text.RegularExpressions.Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()));
            // Each run of invalid characters becomes one underscore, and so does a trailing run of
            // dots with any invalid characters before it. Example: "Q1/Q2 report..." becomes
            // "Q1_Q2 report_".
            string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
            return System.Text.RegularExpressions.Regex.Replace(title, invalidRegStr, "_");
        }


        /// <summary>
        /// Saves the given report to a file. Prompts the user to select a filepath.
        /// </summary>
        /// <param name="report">The report</param>
        /// <returns>A boolean indicating whether or not the save was successful.</returns>
        public static bool UISave(MTReport report)
        {
            // Filter index 1 is the native format and index 2 is the Excel workbook; the switch on
            // FilterIndex below depends on this order.
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog()
            {
                AutoUpgradeEnabled = true,
                FileName = SanitizeStringForFileName(report.Title),
                DefaultExt = LORRIRIA.FileFormat.VelleNixFileFormat.Extension,
                Filter = LORRIRIA.FileFormat.VelleNixFileFormat.Filter + "|" + LORRIRIA.Properties.Resources.ExcelFiles + "|" + Properties.Resources.ExcelWorkbookFilter,
                ValidateNames = true
            };
            saveFileDialog.Title = LORRIRIA.Properties.Resources.SaveToFile;
            var result = saveFileDialog.ShowDialog();
            // Stays true when the dialog is cancelled; the return value also checks the dialog
            // result.
            bool successfulSave = true;

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // The earlier override is restored in finally, so a failed save does not leave the
                // wait cursor showing.
                Cursor prevCursor = Mouse.OverrideCursor;
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    MainWindow.WriteStatus(String.Format(LORRIRIA.Properties.Resources.SavingFormat, report.Title));

                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                            {
                                //save in the native report format
                                report.Save(saveFileDialog.FileName);
                            }
                            break;
                        case 2:
                            {
                                //save as excel xml
                                new OpenXmlExporter(report).Save(saveFileDialog.FileName);
                            }
                            break;
                    }

                    MainWindow.WriteStatus(String.Format(LORRIRIA.Properties.Resources.SuccessfullySavedFormat, report.Title));
                    // The audit entry is written only after the save call returned without
                    // throwing.
                    Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.SavedReportToFileFormat, report.Title, saveFileDialog.FileName));
                }
                catch (Exception e)
                {
                    // Errors are shown to the user rather than rethrown, and the method then
                    // returns false.
                    MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.ErrorOccurredWhileSavingFormat, e.GetInnerMessage()), LORRIRIA.Properties.Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error);
                    successfulSave = false;
                }
                finally
                {
                    Mouse.OverrideCursor = prevCursor;
                }
            }

            return result == System.Windows.Forms.DialogResult.OK && successfulSave;
        }

        /// <summary>
        /// Save the report collection to file.
        /// </summary>
        /// <param name="collection">The report collection.</param>
        /// <returns>A boolean indicating whether or not the save was successful.</returns>
        public static bool UISave(MTReportCollection collection)
        {
            // Unlike the single-report overload, the name is not sanitized and only the native
            // format is offered.
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog()
            {
                FileName = collection.Name,
                DefaultExt = LORRIRIA.FileFormat.VelleNixFileFormat.Extension,
                Filter = LORRIRIA.FileFormat.VelleNixFileFormat.Filter,
                ValidateNames = true
            };

            var result = saveFileDialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                Cursor prevCursor = Mouse.OverrideCursor;
                // There is no catch here: a save failure propagates to the caller after the cursor
                // is restored.
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    MainWindow.WriteStatus(String.Format(LORRIRIA.Properties.Resources.SavingFormat, collection.Name));
                    collection.Save(saveFileDialog.FileName);

                    MainWindow.WriteStatus(String.Format(LORRIRIA.Properties.Resources.SuccessfullySavedFormat, collection.Name));
                    Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.SavedReportToFileFormat, collection.Name, saveFileDialog.FileName));
                }
                finally
                {
                    Mouse.OverrideCursor = prevCursor;
                }
            }

            // True whenever the user confirmed the dialog; save failures reach the caller as
            // exceptions instead.
            return result == System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Leaves the channel list and channels of a report just saved to be shared by a report reopened that shares them.
        /// </summary>
        private static void ShareChannels(MTReport report)
        {
            // Registers the channel list and each view in the data cache under their database
            // keys, so a report opened from the database gets these same instances rather than new
            // copies.
            Server.DataServer.DataCache.ChildrenCollection.GetOrAdd(report.Children.DatabaseKey, () => report.Children);
            foreach (var view in report.Children)
                Server.DataServer.DataCache.DataView.GetOrAdd(view.DatabaseKey, () => view);
        }

        /// <summary>
        /// Saves the report to the database. If necessary amd possible, prompts the user to select a folder in which to save it.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="owner">The owner window. This is necessary to properly position the dialog.</param>
        /// <returns>Whether or not the save operation was successful</returns>
        public static bool UISaveToDatabase(MTReport report, Window owner)
        {
            // An unmodified report whose last save went to the database needs no write, so this
            // counts as success.
            if (!report.Modified && report.LastSaveDestination == SaveDestination.Database)
                return true;

            // A positive key means the report already has a database record, so no folder prompt
            // is shown.
            if (report.DatabaseKey > 0) //we already know where to save it
            {
                report.Save(SaveDestination.Database, null);
                ShareChannels(report);
                LORRIRIA.Security.Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.SavedReportToDBFormat, report.Title));
                return true;
            }

            var treeView = new TreeViewSelectWindow(false, true);
            treeView.AllowDeletedItemsSelection = false;
            treeView.Title = LORRIRIA.Properties.Resources.SelectFolder;
            treeView.Owner = owner;
            if (treeView.ShowDialog() == true)
            {
                var selectedFolder = treeView.SelectedDirectory as RPTDirectoryViewModel;
                // A selection that is not an RPTDirectoryViewModel, including none, saves the
                // report to the report root.
                var dir = selectedFolder == null ? MTDB.RPTRoot : selectedFolder.Directory;
                report.Save(SaveDestination.Database, dir);
                // The key is read only after Save, because before it the key was not positive.
                Server.DataServer.DataCache.Report.GetOrAdd(report.DatabaseKey, () => report); // opened from the repository while open, it is this report
                ShareChannels(report);
                LORRIRIA.Security.Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.SavedReportToDBFormat, report.Title));
                return true;
            }
            return false;

        }

        /// <summary>
        /// Prompts the user to delete datasets, recycle datasets and change their state, etc. Then does what the user said to do.
        /// </summary>
        /// <param name="datasets">The datasets.</param>
        /// <param name="PermanentlyDelete">Whether or not permanent deletion is requested.</param>
        public static void ConfirmDatasetDelete(IEnumerable<LORRIRIA.Database.Dataset> datasets, bool PermanentlyDelete = false)
        {
            List<LORRIRIA.Database.Dataset> datasetsToDelete = new List<LORRIRIA.Database.Dataset>();
            List<string> dependenciesExist = new List<string>();
            foreach (var set in datasets)
            {
                // A dataset used by any open report is never deleted; its name is collected for
                // the message below and it is skipped.
                if (MainWindow.OpenReports.Any(r => r.Children.Datasets.Select(c => ((VelleNix.IHaveDatabaseKey)c).DatabaseKey).Contains(set.DatasetID)))
                {
                    dependenciesExist.Add(set.GetFullString());
                    continue;
                }
                var reportsThatContain = MTDB.GetReferencedReports(set).ToArray();
                if (reportsThatContain.Length > 0)
                {
                    var reportsString = string.Empty;
                    foreach (var rpt in reportsThatContain)
                        reportsString += rpt.Title + "\n";
                    // Answering No drops only this dataset from the batch; the others are still
                    // processed.
                    if (MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.ConfirmRemoveDatasetFromReportsFormat, set.GetFullString(), reportsString), set.User_DeviceID, MessageBoxButton.YesNo) == MessageBoxResult.No)
                        continue;
                }
                datasetsToDelete.Add(set);
            }

            // If any selected dataset is in use, nothing is deleted at all, including the ones the
            // user confirmed.
            if (dependenciesExist.Count > 0)
            {
                MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.DatasetsInUseFormat, dependenciesExist.Aggregate((u, v) => u + "\n" + v)), LORRIRIA.Properties.Resources.CannotDeleteSelectedDatasets);
            }
            else if (datasetsToDelete.Count > 0)
            {
                if (PermanentlyDelete)
                {
                    // Permanent deletion asks once more for the whole batch; moving to the recycle
                    // directory asks nothing further.
                    if (MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmPermDeleteDatasets, LORRIRIA.Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        foreach (var set in datasetsToDelete)
                            MTDB.DeleteDataset(set);
                    }
                }
                else
                {
                    foreach (var set in datasetsToDelete)
                        MTDB.MoveDataset(set, MTDB.RecycleDSDirectory);
                }
            }
        }

        /// <summary>
        /// Prompts the user to delete reports, recycle reports and change their state, etc. Then does what the user said to do.
        /// </summary>
        /// <param name="reports">The reports.</param>
        /// <param name="PermanentlyDelete">Whether or not permanent deletion is requested.</param>
        public static void ConfirmReportDelete(IEnumerable<LORRIRIA.Database.Report> reports, bool PermanentlyDelete = false)
        {
            List<LORRIRIA.Database.Report> reportsToDelete = new List<LORRIRIA.Database.Report>();
            foreach (var report in reports)
            {
                // Open reports are matched by database key. Each blocked report gets its own
                // message, and the rest still proceed.
                if (MainWindow.OpenReports.Count(m => m.DatabaseKey == report.ReportID) > 0)
                {
                    MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.ReportCannotBeDeletedWhileOpenFormat, report.Title));
                    continue;
                }
                reportsToDelete.Add(report);
            }
            if (reportsToDelete.Count > 0)
            {
                if (PermanentlyDelete)
                {
                    if (MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmPermDeleteReports, LORRIRIA.Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        foreach (var rpt in reportsToDelete)
                            MTDB.DeleteReport(rpt);
                    }
                }
                else
                {
                    foreach (var rpt in reportsToDelete)
                        MTDB.MoveReport(rpt, MTDB.RecycleRPTDirectory);
                }
            }
        }

        /// <summary>
        /// Prompts the user to save a report if it has pending changes. 
        /// Does nothing if report is not modified.
        /// </summary>
        /// <param name="report">the report</param>
        /// <returns>true if the report was or did not need to be saved, false if the user canceled the dialog.</returns>
        public static bool PromptSaveReport(MTReport report)
        {
            // Stays true for an unmodified report and for No, so the report is purged from the
            // cache in those cases as well.
            bool result = true;
            if (report.Modified)
            {
                var promptResult = MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.PromptSaveReportFormat, report.Title), LORRIRIA.Properties.Resources.UnsavedChanges, MessageBoxButton.YesNoCancel);
                switch (promptResult)
                {
                    case MessageBoxResult.Yes:
                        try
                        {
                            // Saves to the last destination. The audit entry follows the
                            // destination recorded after this save.
                            report.Save();
                            switch (report.LastSaveDestination)
                            {
                                case SaveDestination.Database:
                                    Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.SavedReportToDBFormat, report.Title));
                                    break;
                                case SaveDestination.File:
                                    Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.SavedReportToFileFormat, report.Title, report.LastSaveLocation));
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(String.Format(LORRIRIA.Properties.Resources.ErrorOccurredWhileSavingFormat, e.GetInnerMessage()), LORRIRIA.Properties.Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error);
                            // A failed save is treated like Cancel: the report is not purged and
                            // the caller gets false.
                            result = false;
                        }
                        break;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        result = false;
                        break;
                }
            }
            // A cancelled or failed report stays in the cache, since the caller gets false.
            if (result)
                report.PurgeFromCache();
            return result;
        }

        /// <summary>
        /// Prompts the user to select a folder in the dataset directory.
        /// </summary>
        /// <param name="view">The ViewService instance.</param>
        /// <param name="path">The nested full string path of the folder selected by the user</param>
        /// <returns>True if the user selected a folder, false otherwise.</returns>
        public static bool PromptDatasetFolder(ViewService view, out string path)
        {
            // Datasets appear in the tree but cannot be picked, so only a folder can be chosen.
            bool includeDatasets = true, datasetsSelectable = false;
            return PromptDatabaseFolder(includeDatasets, datasetsSelectable, view, out path);
        }

        /// <summary>
        /// Prompts the user to select a folder in the report directory.
        /// </summary>
        /// <param name="view">The ViewService instance.</param>
        /// <param name="path">The nested full string path of the folder selected by the user</param>
        /// <returns>True if the user selected a folder, false otherwise.</returns>
        public static bool PromptReportFolder(ViewService view, out string path)
        {
            bool includeDatasets = false, datasetsSelectable = true;
            return PromptDatabaseFolder(includeDatasets, datasetsSelectable, view, out path);
        }

        private static bool PromptDatabaseFolder(bool includeDatasets, bool datasetsSelectable, ViewService view, out string path)
        {
            var treeView = new TreeViewSelectWindow(includeDatasets, datasetsSelectable);
            treeView.AllowDeletedItemsSelection = false;
            if (view.ShowDialog(treeView) == true)
            {
                // A selected dataset fails this cast and is treated the same as no selection.
                var selectedFolder = treeView.SelectedDirectory as DBDirectoryViewModel; //could be a dataset instead!
                if (selectedFolder != null)
                {
                    path = UICommonHelperMethods.GetFullDirectoryPath(selectedFolder.Directory);
                    return true;
                }
            }
            // On every failure path, path is set to an empty string, never null.
            path = string.Empty;
            return false;
        }
    }
}
