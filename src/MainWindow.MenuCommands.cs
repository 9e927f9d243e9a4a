/*
 * Handles the main window's ribbon and menu commands: account dialogs, logout, opening report and
 * legacy files, closing, renaming and recolouring reports, refreshing devices, finding help, and
 * exporting or importing datasets. Opening starts in UIOpenFile, which sends each path either to
 * OpenLegacyFile or, after an optional reload prompt, to UIDoOpenFile. Both of those catch
 * non-critical errors, show a message and return false, so the caller counts only files that
 * opened. Re-signing passes its report through the field reportToResign: CurrentReportCheckSigning
 * sets it before showing the task dialog, and resign_Click reads it from inside that dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Xps.Serialization;
using System.Collections.ObjectModel;
using System.Windows.Threading;

using Microsoft.WindowsAPICodePack.Dialogs;

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Primitives;
using ActiproSoftware.Windows.Controls.Docking.Serialization;

using WPFLocalizeExtension.Engine;
    
using VelleNix;
using VelleNix.Communications;

using MT.Cloud;
using LORRIRIA;
using LORRIRIA.Database;
using LORRIRIA.FileFormat;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Security;
using LORRIRIA.Security.Legacy;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Wireless;

namespace LORRIRIA
{
    public partial class MainWindow : RibbonWindow
    {
        #region Menu Commands
        //User Management
        private void miChangePassword_Click(object sender, ExecutedRoutedEventArgs e)
        {
            // Owner keeps the dialog above the main window, and ShowDialog blocks until it closes;
            // its result is ignored.
            Window passwordChanger = new UserPasswordDialog() {  Owner = this };
            passwordChanger.ShowDialog();
        }

        /// <summary>
        /// Records which properties of the current user change while the editor is open. It saves
        /// the user and writes one audit entry only when the dialog is confirmed and at least one
        /// property changed.
        /// </summary>
        private void miChangeUserInfo_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            List<string> changes = new List<string>();
            Window accountEditor = new AccountSetupDialog(Secure.CurrentUser) { Owner = this };
            // The handler is attached after the editor is built, so only edits made through the
            // dialog are collected; a property changed twice is listed twice.
            Secure.CurrentUser.PropertyChanged += (sneder, evvent) =>
            {
                changes.Add(evvent.PropertyName);
            };
            // The Count test guards Aggregate, which throws on an empty list. Names are joined
            // with the culture's list separator plus a space, so changes "Email" then "Phone" with
            // separator "," give "Email, Phone"; the blank check stops a separator from following
            // an empty first entry.
            if (accountEditor.ShowDialog() == true && changes.Count > 0)
            {
                //we have to save the user now, as properties are only persisted in the DB now
                string audit = changes.Aggregate((current, next) => current + (string.IsNullOrWhiteSpace(current) ? string.Empty : (LocalizeDictionary.CurrentCulture.TextInfo.ListSeparator + " ")) + next);
                Secure.UpdateUser(Secure.CurrentUser);
                // The audit entry is written only after the update call returns, and it names the
                // user and the joined list of changed properties.
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.UpdatedUserFormat, Secure.CurrentUser.Username, audit));
            }
        }

        private void miLogout_Click(object sender, ExecutedRoutedEventArgs e)
        {
            // The flag stays set through both prompts and is reset on every exit, including when
            // either prompt is cancelled.
            logoutInProgress = true;

            if (!ConfirmDownloadAndSave())
            {
                logoutInProgress = false;
                return;
            }

            //Multisave
            if (!ConfirmMultiSave(null))
            {
                logoutInProgress = false;
                return;
            }

            //Close all current opens (so no one can mess with saved data)
            foreach (ReportWindow doc in dockSite.DocumentWindows.Where(a => a is ReportWindow).ToArray())
                doc.Close();

            // The loop above copies the report windows with ToArray, so it does not walk
            // DocumentWindows while windows are closing; the status text is cleared after all of
            // them are closed.
            WriteStatus(string.Empty);

            if (bjd != null)
                bjd(this, EventArgs.Empty);

            logoutInProgress = false;
        }

        /// <summary>
        /// Set just before the task dialog is shown and read by resign_Click while the dialog is
        /// open; it is not cleared afterwards.
        /// </summary>
        private MTReport reportToResign; // the report the re-sign question is about

        //return true on success
        private bool CurrentReportCheckSigning(MTReport report)
        {
            // Returns true only when the report was already signed, the user holds SignReports,
            // the user chooses to re-sign and signing succeeds. Every other path, including a
            // report that was never signed, returns false. When Helpers.IsVista is true a task
            // dialog with two command links is used, otherwise a Yes/No message box.
            if (report.WasSigned && Secure.CurrentUserHasPermission(UserPermissions.SignReports))
            {
                if (Helpers.IsVista)
                {
                    // The links close the dialog themselves: resign_Click closes it with Ok only
                    // after signing succeeds, and leave_Click closes it with Cancel, so an Ok
                    // result means the report is already re-signed.
                    TaskDialogCommandLink resign = new TaskDialogCommandLink(@"tdbReSign", Properties.Resources.ReSign, Properties.Resources.ReSignTheReport);
                    TaskDialogCommandLink keep = new TaskDialogCommandLink(@"tdbKeep", Properties.Resources.LeaveIt, Properties.Resources.DonTReSignTheReport);
                    reportToResign = report;
                    resign.Click += new EventHandler(resign_Click);
                    keep.Click += new EventHandler(leave_Click);
                    keep.Default = true;
                    TaskDialog td = new TaskDialog()
                    {
                        Caption = Properties.Resources.ReportAlreadySigned,
                        Text = string.Format(SecurityRes.ConfirmOverWriteSignature, report.SignedUser),
                        Icon = TaskDialogStandardIcon.Warning,
                        OwnerWindowHandle = new WindowInteropHelper(this).Handle
                    };
                    td.Controls.Add(resign);
                    td.Controls.Add(keep);
                    // Show blocks until a link handler closes the dialog or the user dismisses it;
                    // any result other than Ok falls through to return false.
                    TaskDialogResult tdr = td.Show();
                    if (tdr == TaskDialogResult.Ok)
                    {
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ReSignedReportFormat, report.Title));
                        return true;
                    }
                }
                else
                {
                    // In the message-box path the signing happens here, and the audit entry is
                    // written only if UIResign succeeds.
                    if (MessageBox.Show(string.Format(SecurityRes.ConfirmOverWriteSignature, report.SignedUser), Properties.Resources.ReportAlreadySigned, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        bool res = UIResign(report);
                        if (res)
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ReSignedReportFormat, report.Title));
                        return res;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Closes the hosting task dialog with Cancel, which CurrentReportCheckSigning treats as
        /// not re-signed.
        /// </summary>
        private void leave_Click(object sender, EventArgs e)
        {
            ((sender as TaskDialogCommandLink).HostingDialog as TaskDialog).Close(TaskDialogResult.Cancel);
        }

        private void resign_Click(object sender, EventArgs e)
        {
            // If signing is cancelled or fails, the task dialog stays open, so the user can try
            // again or choose to keep the existing signature.
            if (UIResign(reportToResign))
                ((sender as TaskDialogCommandLink).HostingDialog as TaskDialog).Close(TaskDialogResult.Ok);
        }

        private bool UIResign(MTReport toSign)
        {
            ElectronicSignatureDialog eSignDialog = new ElectronicSignatureDialog() { Owner = this };
            // && short-circuits, so Sign runs only after the signature dialog returns true.
            return eSignDialog.ShowDialog().Value && toSign.Sign(eSignDialog.Signature);
        }

        /// <summary>
        /// Shows a wait cursor and opens each path in turn, counting successes for the status bar.
        /// For example, three files with one failure give a success count of 2. Choosing No at the
        /// reload prompt skips that file. Choosing Cancel stops the whole batch without writing a
        /// status, and the saved cursor is restored both there and in finally.
        /// </summary>
        public void UIOpenFile(IEnumerable<string> toOpen)
        {
            int success = 0;
            Cursor cCurrent = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                foreach (string file in toOpen)
                {
                    WriteStatus(string.Format(Properties.Resources.LoadingFileFormat, file));
                    string ext = Path.GetExtension(file).ToUpper();
                    // Legacy parsing is used only when Secure.IsEnabled is true and the
                    // upper-cased extension is in SupportedExtensions; Convert.ToInt32 turns the
                    // bool result into 0 or 1.
                    if (Secure.IsEnabled && LegacyFileParser.SupportedExtensions.Contains(ext))
                    {
                        success += Convert.ToInt32(this.OpenLegacyFile(file));
                    }
                    else
                    {
                        // Matching uses exact string equality of paths, so the same file given
                        // with different casing or a relative path is not seen as already open.
                        ReportWindow existing = dockSite.Documents.OfType<ReportWindow>().FirstOrDefault(a => a.ReportItem.FullFileName == file);
                        if (existing != null)
                        {
                            MessageBoxResult mbr = MessageBox.Show(string.Format(Properties.Resources.ConfirmReloadingOpenReport, existing.ReportItem.Title), Properties.Resources.ReportAlreadyOpen, MessageBoxButton.YesNoCancel);
                            if (mbr == MessageBoxResult.No)
                                continue;
                            else if (mbr == MessageBoxResult.Cancel)
                            {
                                System.Windows.Input.Mouse.OverrideCursor = cCurrent;
                                return;
                            }
                        }
                        // Yes falls through to here, and UIDoOpenFile closes the open window
                        // itself before loading the file again.
                        if (UIDoOpenFile(file))
                            success++;
                    }
                }
                if (success > 0)
                    WriteStatus(string.Format(Properties.Resources.SuccessfullyLoadedFilesFormat, success));
                else
                    WriteStatus(string.Empty);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = cCurrent;
            }
        }

        /// <summary>
        /// Collection files add their Collection to ay.OpenCollections and skip the window, audit
        /// and MRU steps. Any other result is treated as an MTFFReport: an open window for the same
        /// path is closed, a new one is built, and the path goes to the top of the MRU list.
        /// </summary>
        private bool UIDoOpenFile(string file)
        {

            VelleNixFileFormat mtff = null;
            try
            {
                mtff = VelleNixFileFormat.Load(file);
                if (mtff is MTFFCollectionReport)
                    ay.OpenCollections.Add((mtff as MTFFCollectionReport).Collection);
                else
                {
                    ReportWindow existing = dockSite.Documents.OfType<ReportWindow>().FirstOrDefault(a => a.ReportItem.FullFileName == file);
                    if (existing != null)
                        existing.Close();
                    GenerateReportWindow((mtff as MTFFReport).Report);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.OpenedReportFromPathFormat, (mtff as MTFFReport).Report.Title, file));

                    //insert at top of MRU
                    SaveToMRU(file);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Critical exceptions propagate instead of being reported as a failed open.
                if (ex.IsCriticalException())
                {
                    throw;
                }
                MessageBox.Show(string.Format(Properties.Resources.ErrorOpeningFileFormat, file, ex.GetInnerMessage()), Properties.Resources.UnableToOpenFile, MessageBoxButton.OK, MessageBoxImage.Error);
                // When Helpers.IsNetworkInternal is true, the exception is also serialized to the
                // UNC path built from the relative folder.
                if (Helpers.IsNetworkInternal)
                    ErrorHandler.SerializeException(ex, Helpers.GetUNCPath(@"Probes\VelleNix"));
            }
            return false;
        }

        /// <summary>
        /// Returns false without loading when a document window whose ToolTip equals this path
        /// already exists; that window is activated instead, so it is not counted as a new open.
        /// The lower-cased extension picks one of two parsers, and any other extension throws,
        /// which ends in the same error message and a false result.
        /// </summary>
        private bool OpenLegacyFile(string file)
        {
            try
            {
                // The audit-trail window below stores the full path in ToolTip, and that is what
                // this lookup matches on.
                DockingWindow dw = dockSite.Documents.FirstOrDefault(a => ((string)a.ToolTip) == file);
                if (dw != null)
                {
                    dw.Activate();
                    return false;
                }
                if (Path.GetExtension(file).ToLower() == ch.A(-1120481160))
                {
                    DataTable dt = LegacyFileParser.OpenAuditTrail(file);
                    ReadOnlyDocumentWindow td = new ReadOnlyDocumentWindow(this.dockSite)
                    {
                        Title = System.IO.Path.GetFileName(file),
                        ToolTip = file,
                        Content = new AuditTrailGrid()
                        {
                            DataContext = dt.DefaultView
                        },
                        CanAttach = true
                    };
                    // The same PreviewMouseDown handler is attached to the wireless diagnostics
                    // window further down.
                    td.PreviewMouseDown += new MouseButtonEventHandler(dw_PreviewMouseDown);
                    td.Activate();
                    // The audit-trail grid is not a report, so nothing is left current for the
                    // report commands to act on.
                    CurrentReport = null;
                }
                else if (Path.GetExtension(file).ToLower() == ch.A(-1120481163))
                {
                    MTReport mtr = LegacyFileParser.OpenSdf(file);

                    this.GenerateReportWindow(mtr);
                    CurrentReport = mtr;
                }
                else
                {
                    // Thrown inside the try, so an unknown extension gets the same message box and
                    // false result as a parse error.
                    throw new FileFormatException(new Uri(file), ExceptionsRes.UnrecognizedFileFormat);
                }
                return true;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }
                MessageBox.Show(string.Format(Properties.Resources.ErrorOpeningFileFormat, file, ex.GetInnerMessage()), Properties.Resources.UnableToOpenFile, MessageBoxButton.OK, MessageBoxImage.Error);
                if (Helpers.IsNetworkInternal)
                    ErrorHandler.SerializeException(ex, Helpers.GetUNCPath(@"Probes\VelleNix"));
                return false;
            }
        }

        private void miCloseCurrent_Click(object sender, RoutedEventArgs e)
        {
            var report = CurrentReport; // a report opened by a download while the question is shown becomes current
            // PromptSaveReport returns true when closing may go ahead. The window is then found by
            // comparing its Content with the local copy, so the report that was asked about is the
            // one closed.
            if (LORRIRIA.Helper_Classes.UIResponseHelpers.PromptSaveReport(report))
                dockSite.DocumentWindows.OfType<ReportWindow>().First(a => object.Equals(a.Content, report.Content)).Close();
        }
        #endregion

        #region button handlers
        private void CreateCollection_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Creates the collection under MTDB.RPTRoot with the localized default name; Handled
            // stops the command from routing further.
            MTDB.CreateCollection(MTDB.RPTRoot, Properties.Resources.NewCollection);
            e.Handled = true;
        }

        /// <summary>
        /// Each wireless manager is asked to AnnounceMe first; then each device in the list that is
        /// not busy gets an asynchronous refresh.
        /// </summary>
        private void RefreshAll_Click(object sender, RoutedEventArgs e)
        {
            VelleNix.Device dev;
            foreach (MiWiManager mgr in am.acq.OfType<VelleNix.Communications.MiWiManager>())
            {
                mgr.AnnounceMe();
            }
            foreach (VelleNix.Device dv in lstDevices.Items)
            {
                dev = dv;
                if (dev.IsBusy)
                    continue;
                // A MiWiDevice is refreshed only when IsMine is true; any other device is
                // refreshed only when it is not reading in real time. For example, a MiWiDevice
                // with IsMine false makes the inner expression true, the negation false, and the
                // device is skipped.
                if (!(dev is VelleNix.MiWiDevice ? !(dev as VelleNix.MiWiDevice).IsMine
                    : dev.IsRealtimeReading)) // if it's reading now, do not refresh
                {
                    dev.RefreshAsync();
                }
            }
        }

        private void twDevices_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This handler and tabDevices_Focused keep the devices tool window and the devices
            // ribbon tab selected together.
            ribbon.SelectedTab = tabDevices;
        }

        private void twDevices_GotMouseCapture(object sender, RoutedEventArgs e)
        {
            
        }
        
        private void twDevices_GotKeyboardFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void tabDevices_Focused(object sender, RoutedEventArgs e)
        {
            twDevices.IsSelected = true;
        }
        #endregion command handlers
        #region errors
        private void btnShowAlarmLog_Click(object sender, RoutedEventArgs e)
        {
            RealtimeAlarming.ShowLog();
        }

        private void btnErrors_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The same errorDlg instance is reused and shown modelessly; opening it clears
            // HasActiveErrors.
            errorDlg.Owner = this;
            errorDlg.Show();
            errorDlg.BringIntoView();
            ErrorsVM.HasActiveErrors = false;
        }
        #endregion errors

        private void ButtonMoreBackgroundColors_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The colour dialog starts from the graph's current background colour. The brush and
            // the audit entry change only when the dialog returns true, and a report that is not
            // an MTGraph is ignored.
            var graph = CurrentReport as MTGraph; // a report opened by a download while the dialog is shown becomes current
            if (graph != null)
            {
                MTControls.ColorPickerDialog cpd = new MTControls.ColorPickerDialog((graph.BackgroundBrush as SolidColorBrush).Color);
                if (cpd.ShowDialog().GetValueOrDefault())
                {
                    graph.BackgroundBrush = new SolidColorBrush(cpd.SelectedColor);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.ChangedBackgroundColorOfGraphFormat, graph.Title));
                }
            }
        }

        #region Test
        private void btnTestW_Click(object sender, ExecuteRoutedEventArgs e)
        {
            VelleNix.Testing.TestBoardWChannels();
        }
        #endregion

        private void dockSite_WindowContextMenu(object sender, DockingMenuEventArgs e)
        {
            // Only document-kind menus of report windows get the Rename item.
            if (e.Window is ReportWindow && e.Kind == DockingMenuKind.Document)
            {
                System.Windows.Controls.MenuItem mi = new System.Windows.Controls.MenuItem();
                mi.Header = Properties.Resources.Rename;
                mi.Click += new RoutedEventHandler(RenameReport_Click);
                // Both inserts use index 3, so the separator ends up at 3 and Rename at 4,
                // directly below it.
                e.Menu.Items.Insert(3, mi);
                e.Menu.Items.Insert(3, new System.Windows.Controls.Separator());
            }
        }

        private void RenameReport_Click(object sender, RoutedEventArgs e)
        {
            var report = CurrentReport; // a report opened by a download while the dialog is shown becomes current
            InputDialog input = new InputDialog(Properties.Resources.EnterNewReportNameColon, Properties.Resources.EnterNewReportName, report.Title);
            // The new title goes to the report captured before the dialog opened; a cancelled
            // dialog leaves the title unchanged.
            if (input.ShowDialog().Value)
                report.Title = input.Input;
        }

        #region help
        private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            //labeled help file, unless language is there
            string path = PrivateLabel.PrivateLabel.LabelingInformation.HelpFileName;
            // The language folder is the full IETF tag when it contains the given marker,
            // otherwise the two-letter ISO name. That folder is spliced into the help path, and
            // the result is used only if the file exists; otherwise the labelled help file is
            // kept.
            CultureInfo ci = LocalizeDictionary.Instance.Culture;
            string folder = (ci.IetfLanguageTag.Contains(ch.A(-1120481202)) ? (ci.IetfLanguageTag) : ci.TwoLetterISOLanguageName);
            string cult = path.Replace(ch.A(-1120481191), ch.A(-1120514624) + folder + ch.A(-1120481191));
            if (File.Exists(cult))
                path = cult;
            // If neither the culture-specific nor the labelled help file exists, a message is
            // shown and no help is opened.
            if (!File.Exists(path))
            {
                MessageBox.Show(LORRIRIA.Properties.Resources.HelpMissingMsg, LORRIRIA.Properties.Resources.HelpMissingTitle);
                return;
            }
            // A string command parameter picks the topic first, then the HelpUri of the current
            // screen tip; without either, the file opens at its default page. Topic paths are
            // prefixed with the language folder.
            if (e.Parameter is string)
                System.Windows.Forms.Help.ShowHelp(null, path, System.Windows.Forms.HelpNavigator.Topic, Path.Combine(folder, e.Parameter.ToString()));
            else if (ScreenTipService.CurrentScreenTip != null && ScreenTipService.CurrentScreenTip.HelpUri != null)
                System.Windows.Forms.Help.ShowHelp(null, path, System.Windows.Forms.HelpNavigator.Topic, Path.Combine(folder, ScreenTipService.CurrentScreenTip.HelpUri.OriginalString));
            else
                System.Windows.Forms.Help.ShowHelp(null, path);
        }
        #endregion help

        private void btnExportOldDatasets_Click(object sender, ExecuteRoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = Properties.Resources.SelectFolder;
            fbd.ShowNewFolderButton = true;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DirectoryInfo di = new DirectoryInfo(fbd.SelectedPath);
                // Drive roots and folders marked read-only or system are refused before any export
                // starts.
                if (di.FullName == di.Root.FullName || (di.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly || (di.Attributes & FileAttributes.System) == FileAttributes.System)
                {
                    MessageBox.Show(Properties.Resources.CannotExportToTheSelectedFolder);
                    return;
                }
                try
                {
                    MTDB.MassExport(fbd.SelectedPath);
                }
                catch (Exception ex)
                {
                    // Any export failure is shown with only the exception's message, inside the
                    // localized format.
                    MessageBox.Show(
                        string.Format(
                            Properties.Resources.UnableToSaveToFolderFormat,
                            ex.Message),
                        Properties.Resources.UnableToSave
                    );
                }
            }
        }

        private void btnImportDatasets_Click(object sender, ExecuteRoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = Properties.Resources.SelectFolder;
            fbd.ShowNewFolderButton = false;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DirectoryInfo di = new DirectoryInfo(fbd.SelectedPath);
                foreach (FileInfo fi in di.EnumerateFiles())
                {
                    // Extension is compared with an exact, case-sensitive match, so files whose
                    // extension differs only in case are skipped.
                    if (fi.Extension != ch.A(-1120481198))
                        continue;
                    // Each file's bytes are deserialized as a DatasetAlarmsStore, and a new
                    // dataset built from it is imported.
                    MTDB.ImportDataset((SerializerHelper.DeserializeFromDB(File.ReadAllBytes(fi.FullName)) as LORRIRIA.Reports.Alarms.DatasetAlarmsStore).GetNewDataset(), null);
                }
            }
        }

        private void btnThrow_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Fills the array with byte values 0 to 126, so the exception message carries each of
            // those character codes after the prefix.
            byte[] all = new byte[127];
            for (int i = 0; i < all.Length; i++)
                all[i] = (byte)i;
            string s = Encoding.ASCII.GetString(all);
            throw new DivideByZeroException(ch.A(-1120481233) + s);
        }

        private void btnWirelessDiag_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Only the first MiWiManager among Providers is used; with none, a message is shown
            // and no window opens.
            MiWiManager mgr = Providers.OfType<MiWiManager>().FirstOrDefault();
            if (mgr == null)
            {
                MessageBox.Show(Properties.Resources.NoWirelessInterfacesConnected);
                return;
            }
            var rdw = new ReadOnlyDocumentWindow(dockSite, ch.A(-1120481273), Properties.Resources.WirelessDiagnostics, null, new WirelessDiagnostics() { DataContext = new WirelessDiagnosticsViewModel(mgr) });
            rdw.PreviewMouseDown += new MouseButtonEventHandler(dw_PreviewMouseDown);
            rdw.Activate();
            // The diagnostics view is not a report, so CurrentReport is cleared as for the
            // audit-trail window.
            CurrentReport = null;
        }
    }
}
