/*
 * Wires the standard WPF application commands to ribbon buttons and decides when each report or
 * device command can run and what it does. RegisterNonUICommands builds one
 * RibbonCommandUIProvider per command, binds its strings to localized resource keys, and registers
 * it with RibbonCommandUIManager. Report handlers work on the CurrentReport property, and device
 * handlers work on the devices selected in lstDevices. Most CanExecute handlers refuse when the
 * trial has expired, and several also check a user permission. StartCommand_CanExecute and
 * BatchStartCommand_CanExecute call other CanExecute handlers on the same event args and read
 * e.CanExecute back after each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Printing;
using LORRIRIA.Reports;
using VelleNix;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Each provider is created with an empty label and an image path, and its hint text is
        /// then bound by resource key, so the visible text comes from the resources rather than the
        /// constructor.
        /// </summary>
        private void RegisterNonUICommands()
        {
            #region File Menu

            //Open
            RibbonCommandUIProvider OpenUIProvider = new RibbonCommandUIProvider(string.Empty, "Images/file_open.png");
            // Open binds only Text, while Save through Close also bind Title to the same key.
            LocalizationHelpers.BindLocalizedStringToObject(OpenUIProvider, "LORRIRIA.Properties.Resources.OpenHint", "Text");

            //Save
            RibbonCommandUIProvider SaveUIProvider = new RibbonCommandUIProvider(string.Empty, "Images/file_save.png", "");
            LocalizationHelpers.BindLocalizedStringToObject(SaveUIProvider, "LORRIRIA.Properties.Resources.SaveHint", "Text");
            LocalizationHelpers.BindLocalizedStringToObject(SaveUIProvider, "LORRIRIA.Properties.Resources.SaveHint", "Title");

            //Save As
            RibbonCommandUIProvider SaveAsUIProvider = new RibbonCommandUIProvider(string.Empty, "Images/file_save_as.png");
            LocalizationHelpers.BindLocalizedStringToObject(SaveAsUIProvider, "LORRIRIA.Properties.Resources.SaveAsHint", "Text");
            LocalizationHelpers.BindLocalizedStringToObject(SaveAsUIProvider, "LORRIRIA.Properties.Resources.SaveAsHint", "Title");

            //Print Report
            RibbonCommandUIProvider PrintUIProvider = new RibbonCommandUIProvider(string.Empty, "Images/file_print.png");
            LocalizationHelpers.BindLocalizedStringToObject(PrintUIProvider, "LORRIRIA.Properties.Resources.PrintHint", "Text");
            LocalizationHelpers.BindLocalizedStringToObject(PrintUIProvider, "LORRIRIA.Properties.Resources.PrintHint", "Title");

            //Print Preview
            RibbonCommandUIProvider PrintPreviewUIProvider = new RibbonCommandUIProvider(string.Empty, "Images/file_print_preview.png", "LORRIRIA.Properties.Resources.PrintPreviewHint");
            LocalizationHelpers.BindLocalizedStringToObject(PrintPreviewUIProvider, "LORRIRIA.Properties.Resources.PrintPreviewHint", "Text");
            LocalizationHelpers.BindLocalizedStringToObject(PrintPreviewUIProvider, "LORRIRIA.Properties.Resources.PrintPreviewHint", "Title");

            //Close
            RibbonCommandUIProvider CloseUIProvider = new RibbonCommandUIProvider(string.Empty, "Images/file_exit.png", "LORRIRIA.Properties.Resources.CloseHint");
            LocalizationHelpers.BindLocalizedStringToObject(CloseUIProvider, "LORRIRIA.Properties.Resources.CloseHint", "Text");
            LocalizationHelpers.BindLocalizedStringToObject(CloseUIProvider, "LORRIRIA.Properties.Resources.CloseHint", "Title");

            #endregion

            //Help
            RibbonCommandUIProvider HelpUIProvider = new RibbonCommandUIProvider();
            // Help is built with no image, and its hint goes to Text and Tag instead of Title.
            LocalizationHelpers.BindLocalizedStringToObject(HelpUIProvider, "LORRIRIA.Properties.Resources.HelpHint", "Text");
            LocalizationHelpers.BindLocalizedStringToObject(HelpUIProvider, "LORRIRIA.Properties.Resources.HelpHint", "Tag");

            //Register the stuff
            RibbonCommandUIManager.Register(ApplicationCommands.Open, OpenUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.Save, SaveUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.SaveAs, SaveAsUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.Print, PrintUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.PrintPreview, PrintPreviewUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.Close, CloseUIProvider);
            RibbonCommandUIManager.Register(ApplicationCommands.Help, HelpUIProvider);
        }

        /// <summary>
        /// Only the trial state is checked here; there is no report, selection or permission test.
        /// </summary>
        private void Generic_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Security.Secure.IsTrialExpired;
        }

        /// <summary>
        /// Requiring the selected child to be a DatasetViewState is what lets the Executed
        /// handler's 'as' cast yield a non-null Selected.
        /// </summary>
        private void SelectLikeChannelsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (CurrentReport != null)
                           && (CurrentReport.Children.Count > 0)
                           && (CurrentReport.Children.SelectedItem != null)
                           && (CurrentReport.Children.SelectedItem is LORRIRIA.Reports.DatasetViewState)
                           && !Security.Secure.IsTrialExpired;
        }

        private void SelectLikeChannelsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LORRIRIA.Reports.DatasetViewState Selected = CurrentReport.Children.SelectedItem as LORRIRIA.Reports.DatasetViewState;
            // An item matches when the bitwise AND of its type flags with the selection's flags is
            // anything other than HumiditySetting.None, so the selected item itself also matches
            // unless its flags produce None.
            foreach (LORRIRIA.Reports.DatasetViewState dsvs in from item in CurrentReport.Children.OfType<LORRIRIA.Reports.DatasetViewState>()
                                                          where (item.GetTypeFlags() & Selected.GetTypeFlags()) != LORRIRIA.Wireless.HumiditySetting.None
                                                          select item)
            {
                // Matching items are only added to the selection, and items already selected stay
                // selected.
                dsvs.IsSelected = true;
            }
        }

        private void ManageMathChannelsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Math channels can be managed only on a report that has children and is neither
            // locked nor read-only.
            e.CanExecute = (CurrentReport != null)
                           && (CurrentReport.Children.Count > 0)
                           && !CurrentReport.IsLocked
                           && !CurrentReport.IsReadOnly
                           && !Security.Secure.IsTrialExpired;
        }

        private void ManageMathChannelsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog receives the current report and runs modally, owned by this window.
            LORRIRIA.Reports.DSViewStates.MathChannelProperties MathProps = new LORRIRIA.Reports.DSViewStates.MathChannelProperties(CurrentReport);
            MathProps.Owner = this;
            MathProps.ShowDialog();
        }

        private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save stays disabled until the report is modified, and while any child is an
            // RSSIViewState. Unlike Save As, it does not test IsReadOnly, and unlike most handlers
            // it does not test the trial state.
            e.CanExecute = (CurrentReport != null)
                   && (Security.Secure.CurrentUserHasPermission(Security.UserPermissions.SavePrintDatasets)) 
                   && (CurrentReport.Modified)
                   && (!CurrentReport.Children.Any(item => item is LORRIRIA.Wireless.RSSIViewState));
        }

        private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = CurrentReport; // a report opened by a download while a question is shown becomes current
            // A report with a signed user goes through CurrentReportCheckSigning first; a true
            // result ends the handler, and false continues with the ordinary save below.
            if (report.SignedUser != null && CurrentReportCheckSigning(report)) // re-signed, which saves it
                return;
            // The destination of the previous save picks the path: Database goes through
            // UIResponseHelpers, and anything else calls report.Save().
            if (report.LastSaveDestination == SaveDestination.Database)
                UIResponseHelpers.UISaveToDatabase(report, this);
            else
            {
                try
                {
                    report.Save();
                }
                catch (Exception ex) // as Save As and the close prompt do
                {
                    // The inner message is formatted into the error text, and returning here skips
                    // the audit entry, so a failed save is never logged as saved.
                    MessageBox.Show(string.Format(Properties.Resources.ErrorOccurredWhileSavingFormat, ex.GetInnerMessage()), Properties.Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The audit entry is written only for the File destination; other non-database
                // destinations save without one.
                if (report.LastSaveDestination == SaveDestination.File)
                    Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.SavedReportToFileFormat, report.Title, report.LastSaveLocation));
            }
        }

        private void SaveAs_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Save As hands the whole job to UIResponseHelpers.UISave; its CanExecute ensures
            // CurrentReport is non-null when run through the command.
            UIResponseHelpers.UISave(CurrentReport);
        }

        private void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The WinForms dialog allows several files, and all chosen paths go to UIOpenFile in
            // one call; cancelling opens nothing.
            var dialog = new System.Windows.Forms.OpenFileDialog { DefaultExt = VelleNixFileFormat.Extension, Filter = VelleNixFileFormat.Filter, Multiselect = true };
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                UIOpenFile(dialog.FileNames);
        }

        private void SaveAs_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save As, unlike Save, does not require unsaved changes but does reject read-only
            // reports.
            e.CanExecute = (CurrentReport != null)
                && !CurrentReport.IsReadOnly
                && (Security.Secure.CurrentUserHasPermission(Security.UserPermissions.SavePrintDatasets)) 
                && (!CurrentReport.Children.Any(item => item is LORRIRIA.Wireless.RSSIViewState));
        }

        private void GenericReportCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (CurrentReport != null) 
                && !Security.Secure.IsTrialExpired;
        }

        private void PrintCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Printing uses the same SavePrintDatasets permission as saving and is blocked for
            // read-only reports.
            e.CanExecute = (CurrentReport != null) 
                && (Security.Secure.CurrentUserHasPermission(Security.UserPermissions.SavePrintDatasets)) 
                && !CurrentReport.IsReadOnly 
                && !Security.Secure.IsTrialExpired;
        }

        private void PrintCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Print settings are kept per report type; the page size comes from those settings'
            // PrintTicket and drives pagination. The view model is disposed once the modal preview
            // window closes.
            PrintOptions options = Preferences.PrintSettings.GetSettings(CurrentReport.Type);
            using (var preview = new PrintPreviewViewModel(ReportPaginator.GetPaginator(CurrentReport, PrintHelper.GetPrintSize(options.PrintTicket)), options, Preferences.PrintSettings.ShowLegend))
            {
                new PrintPreviewWindow { Owner = this, DataContext = preview }.ShowDialog();
            }
        }

        private void StartCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Both called handlers overwrite e.CanExecute, so each result is read before the next
            // call. For example, Custom false and Realtime true still enable Start unless the
            // trial has expired.
            CustomStartCommand_CanExecute(sender, e);
            bool Custom = e.CanExecute;
            RealtimeStartCommand_CanExecute(sender, e);
            bool Realtime = e.CanExecute;
            e.CanExecute = (Custom || Realtime) && !Security.Secure.IsTrialExpired;
            // Marking the event handled stops it from routing further.
            e.Handled = true;
        }

        private void CustomStartCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            List<VelleNix.Device> selected = this.lstDevices.SelectedItems.Cast<VelleNix.Device>().ToList();
            // LogToMe counts selected devices whose stream hardware name equals the literal
            // exactly (string.Equals is case-sensitive). A mixed selection is rejected: with 3
            // selected and 1 on that stream, LogToMe is 1, which is neither 0 nor 3, so the
            // command is disabled.
            int LogToMe = selected.Count(device => device.Stream != null && device.Stream.HardwareName.Equals("VelleNix USB Stream"));
            // Custom start also needs wrap enabled on every device and the StartStopDevice
            // permission, while realtime start needs neither.
            e.CanExecute = selected.Count() > 0
                           && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.StartStopDevice)
                           && !Security.Secure.IsTrialExpired
                           && (LogToMe == 0 || LogToMe == selected.Count)
                           && selected.All(device => device.IsWrapEnabled
                                && !device.IsRunning
                                && device.IsReady
                                && device.Features.RealtimeSupported
                               );
            e.Handled = true;
        }

        private void BatchStartCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Batch start begins from the custom-start result, which already sets Handled, and
            // then also excludes any MiWiDevice.
            CustomStartCommand_CanExecute(sender, e);

            e.CanExecute = e.CanExecute
                           && this.lstDevices.SelectedItems.Cast<VelleNix.Device>().All(device => !(device is MiWiDevice))
                           && !Security.Secure.IsTrialExpired;
        }

        private void RealtimeStartCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            List<VelleNix.Device> selected = this.lstDevices.SelectedItems.Cast<VelleNix.Device>().ToList();
            int LogToMe = selected.Count(device => device.Stream != null && device.Stream.HardwareName.Equals("VelleNix USB Stream"));
            // Realtime start checks the Realtime permission and the same mixed-stream rule, but it
            // does not need wrap enabled.
            e.CanExecute = selected.Count() > 0
                           && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.Realtime)
                           && !Security.Secure.IsTrialExpired
                           && (LogToMe == 0 || LogToMe == selected.Count)
                           && selected.All(device => device.IsReady
                                && !device.IsRunning
                                && device.Features.RealtimeSupported
                               );
            e.Handled = true;
        }

        private void StopCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IEnumerable<VelleNix.Device> selected = this.lstDevices.SelectedItems.Cast<VelleNix.Device>();
            // Stop needs only one qualifying device (Any, not All). Because && binds tighter than
            // ||, a device qualifies when it is connected and owned, and either it is running or
            // armed and not busy, or it is reading in realtime.
            e.CanExecute = selected.Count() > 0
                           && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.StartStopDevice)
                           && selected.Any(device => device.COMConnected && device.IsMine() && ((device.IsRunning || device.IsArmed) && !device.IsBusy || device.IsRealtimeReading));
            e.Handled = true;
        }

        private void DownloadCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IEnumerable<VelleNix.Device> selected = this.lstDevices.SelectedItems.Cast<VelleNix.Device>();
            // Download needs one device that is ready, has data, is not reading in realtime, has
            // ReadingRate.Seconds above 0 and is owned. It must also be stopped and unarmed, or
            // else allow download while logging: no StopLog pushbutton, no required stop, wrap off
            // and Seconds of at least 2. A running device at 1 fails, and one at 2 passes.
            e.CanExecute = selected.Count() > 0
                           && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.DownloadData)
                           && !Security.Secure.IsTrialExpired
                           && selected.Any(device => device.IsReady && device.HasData && !device.IsRealtimeReading && device.ReadingRate.Seconds > 0 && device.IsMine() && ((!device.IsRunning && !device.IsArmed) || (device.Features.PushbuttonType != VelleNix.Device.DevicePushbuttonType.StopLog && 
                            !device.Features.RequiresStopOnDownload && device.ReadingRate.Seconds >= 2 && !device.IsWrapEnabled)));
            e.Handled = true;
        }

        private void ResetCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IEnumerable<VelleNix.Device> selected = this.lstDevices.SelectedItems.Cast<VelleNix.Device>();
            // Reset uses All, so a single busy, realtime-reading or unowned device disables it for
            // the whole selection.
            e.CanExecute = selected.Count() > 0
                           && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.Resetdevice)
                           && !Security.Secure.IsTrialExpired
                           && selected.All(device => device.IsReady && !device.IsRealtimeReading && device.IsMine());
            e.Handled = true;
        }

        private void PropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            List<VelleNix.Device> selected = this.lstDevices.SelectedItems.Cast<VelleNix.Device>().ToList();
            int LogToMe = selected.Count(device => device.Stream != null && device.Stream.HardwareName.Equals("VelleNix USB Stream"));
            // Properties has no permission check, but it keeps the mixed-stream rule and requires
            // every device to support properties.
            e.CanExecute = selected.Count() > 0
                           && !Security.Secure.IsTrialExpired
                           && (LogToMe == 0 || LogToMe == selected.Count)
                           && selected.All(device => device.Features.PropertiesSupported);
            e.Handled = true;
        }
    }
}
