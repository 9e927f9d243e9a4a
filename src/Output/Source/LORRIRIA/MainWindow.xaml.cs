/*
 * Handles the main window's shutdown, the comm manager's interface and device events, error
 * logging, and file imports dragged into the dataset tree. While the window is visible, closing
 * asks the user about real-time reads, downloads in progress and unsaved reports, and any refusal
 * cancels the close. While it is hidden, modified reports are saved to the database and
 * audit-logged without asking. After that the handler saves layout and settings, then shuts down
 * devices, the database, COM searching and MiWi managers. Errors go to errorDlg through its
 * dispatcher and to notificationsLogWriter, and stop once OnClosed sets _isClosed. Device add and
 * remove work runs on the UI thread under addRemoveLock.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Themes;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.DocumentManagement;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Communications.MiWi;
using MTCommon;
using MTCommon.Extensions;
using LORRIRIA.Cloud;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Windows.Threading;
using Forms = System.Windows.Forms;
using Microsoft.Win32;
using LORRIRIA.Security;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
#region Closing
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The device list is copied once, so the real-time prompt and the real-time stop near
            // the end both use this same list.
            var devices = Devices.ToList();

            if (Visibility != System.Windows.Visibility.Hidden)
            {
                // Only devices that report IsMine(), are reading in real time and are connected
                // over COM trigger the prompt; any answer other than Yes cancels the close.
                var ignore = devices.Where(a => a != null && a.IsMine() && a.IsRealtimeReading && a.COMConnected);

                if (ignore.Any() && MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmCloseDuringRealTimeMessage, LORRIRIA.Properties.Resources.ConfirmCloseDuringRealTimeTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }

                //Prompt if something is still downloading
                if (!ConfirmDownloadAndSave())
                {
                    e.Cancel = true;
                    return;
                }

                //Prompt to save open reports
                if (!ConfirmMultiSave(null))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // The query is lazy and runs in the foreach below; DocumentWindows is copied
                // first, and only reports marked Modified are picked.
                var windows = dockSite.DocumentWindows.ToList().OfType<ReportWindow>().Where(a => a.ReportItem.Modified).Select(a => a.ReportItem);

                MTReport report = null;
                foreach (var item in windows)
                {
                    report = item;
                    report.Save(SaveDestination.Database);
                    Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.SavedReportToDBFormat, report.Title));
                }
            }

            if (Secure.IsEnabled)
            {
                // The trial-check handler is detached only when Secure is enabled, the same
                // condition under which settings are saved further down.
                Secure.TrialCheckInitialized -= Secure_TrialCheckInitialized;
            }

            // The preferences folder must exist before the tree state, dock layout and
            // recent-document files are written into it.
            if (!Directory.Exists(Preferences.PrefDir))
                Directory.CreateDirectory(Preferences.PrefDir);

            SaveTreeState(DirViewTree.Tree
                , Preferences.PrefDir + @"\DatasetNodes.xml");

            // An exception from either write is swallowed so shutdown goes on; if the layout save
            // throws, the recent-documents file is not written.
            try
            {
                DockSiteLayoutSerializer dlSerialize = new DockSiteLayoutSerializer();
                if (Preferences.SaveLayoutOnExit)
                    dlSerialize.SaveToFile(Preferences.PrefDir + @"\DockLayout.xml", this.dockSite);

                File.WriteAllText(Preferences.PrefDir + @"\RecentDocs.xml", recentDocManager.Serialize());
            }
            catch { }

            interopManager.Dispose();


            //save settings
            Preferences.DeviceGridColumnInfo = lstDevices.ColumnInfo;
            Preferences.SaveGridColumnInfo();

            //reset file permissions
            Helpers.ResetFilePermissions(Preferences.PrefDir + @"\DockLayout.xml");

            Helpers.ResetFilePermissions(Preferences.PrefDir + @"\DatasetNodes.xml");

            //save the window info
            Properties.Settings.Default.WindowHeight = this.ActualHeight;
            Properties.Settings.Default.WindowWidth = this.ActualWidth;
            // A minimized state is not stored, so the setting keeps the last normal or maximized
            // state for the next start.
            if (this.WindowState != WindowState.Minimized)
            {
                Properties.Settings.Default.WindowState = this.WindowState;
            }

            LORRIRIA.Properties.Settings.Default.Save();

            if (Secure.IsEnabled)
                Secure.SaveSettings();

            //Stop any realtimes
            foreach (Device dev in devices.Where(a => a is VelleNix.MiWiDevice == false && a.IsRealtimeReading))
            {
                dev.StopRealtime();
            }

            delayStartTimers.Clear();

            MTDB.Dispose();

            // Interfaces are disabled before the COM search stops.
            CommManager.EnabledInterfaces = SearchInterfaces.None;
            CommManager.StopCOMSearch();

            // The loop runs over a copy of Providers, so the collection is not enumerated directly
            // while each MiWi manager is disabled and disposed.
            foreach (MiWiManager manager in Providers.ToList().OfType<MiWiManager>())
            {
                manager.Enabled = false;
                manager.Dispose();
            }
            Secure.LogoutCurrentUser();

            LORRIRIA.Email.EmailSettingsTestTimer.Stop();

            //remove event handlers
            trayIcon.MouseDoubleClick -= trayIcon_MouseDoubleClick;
            // The double-click handler is detached before the tray icon is disposed and the field
            // is cleared.
            trayIcon.Dispose();
            trayIcon = null;

            LORRIRIA.Cloud.CloudManager.Manager.ApiPropertyChanged -= Cloud_ApiPropertyChanged;
            LORRIRIA.Cloud.CloudManager.Manager.QueryLoggerStates -= Cloud_QueryLoggerStates;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // The flag is set after the base handler; from then on AppendLogError returns at once
            // and neither logs nor dispatches.
            this._isClosed = true;
        }

        private bool ConfirmDownloadAndSave()
        {
            // The placeholder is removed from the downloading status format, and the remaining
            // text is matched against each device's status as one contiguous, case-insensitive
            // substring.
            if (Devices.Any(a => a != null && a.Status.Contains(VelleNix.Properties.Resources.DownloadingNumFormat.Replace("{0}", string.Empty), StringComparison.InvariantCultureIgnoreCase) ))
            {
                return MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmCloseDuringDownload, LORRIRIA.Properties.Resources.DownloadInProgress, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
            }
            return true;
        }

        /// <summary>
        /// Returns true when no window has a modified report or the dialog returns true; false
        /// tells the caller to cancel. A null argument means every ReportWindow in the dock site.
        /// </summary>
        private bool ConfirmMultiSave(IEnumerable<ReportWindow> windows = null)
        {
            List<MTReport> unsaved = new List<MTReport>();
            if (windows == null)
                windows = dockSite.DocumentWindows.OfType<ReportWindow>();

            foreach (ReportWindow reportWindow in windows)
            {
                if (reportWindow.ReportItem.Modified)
                {
                    unsaved.Add(reportWindow.ReportItem);
                }
            }

            if (unsaved.Count > 0)
            {
                MultisaveDialog dialog = new MultisaveDialog();
                dialog.SetItems(unsaved);

                // ShowDialog returns a nullable bool, so a null or false result both count as
                // cancel.
                return dialog.ShowDialog() == true;
            }

            return true;
        }
#endregion

#region Comm Events
        /// <summary>
        /// Unsupported-device exceptions are reported once per model information value; any other
        /// exception is reported with the provider's stream name.
        /// </summary>
        void CommManager_ExceptionThrown(Exception e, object provider)
        {
            DeviceNotSupportedException dnse;

            if (e is DeviceNotSupportedException)
            {
                dnse = e as DeviceNotSupportedException;

                // alreadyWarnedModelbytes keeps the same device model from being reported again
                // each time it is detected.
                if (!alreadyWarnedModelbytes.Contains(dnse.ModelInformation))
                {
                    alreadyWarnedModelbytes.Add(dnse.ModelInformation);

                    // A supported model with an unsupported revision gets a different message than
                    // a device that was not recognized at all.
                    if (e is DeviceRevisionNotSupportedException)
                    {
                        AppendLogError(new MTError(LORRIRIA.Properties.Resources.DeviceNotSupported, e, "FW 1000", string.Format(LORRIRIA.Properties.Resources.DeviceRecognizedButIsNotSupportedByThisVersionOfSoftwareFormat, e.Message)));
                    }
                    else
                    {
                        AppendLogError(new MTError(LORRIRIA.Properties.Resources.ADeviceAttachedToTheSystemWasNotRecognized, e, "FW 1000", e.Message));
                    }
                }
            }
            else
            {
                AppendLogError(new MTError(string.Format(LORRIRIA.Properties.Resources.ProblemOccurredWithInterfaceFormat, (provider as ICOMStreamProvider).Stream.Name), e, "FW 7", e.Message));
            }
        }

        /// <summary>
        /// Only one MiWiManager may be registered. A second one is logged and returned from early,
        /// so it is neither added to Providers nor subscribed to.
        /// </summary>
        void CommManager_InterfaceAttached(DeviceProviderBase manager)
        {
            if (manager is MiWiManager)
            {
                if (Providers.OfType<MiWiManager>().Any())
                {
                    string labelText = PrivateLabel.PrivateLabel.LabelingInformation.GetInterfaceLabel(PrivateLabeling.RFCTranslator);
                    AppendLogError(new MTError(string.Format(LORRIRIA.Properties.Resources.OnlyOneRFCCanBeConnectedFormat, labelText)));
                    return;
                }
            }

            // Invoke blocks until the manager has been added on the UI thread, so the event
            // subscriptions below happen after it is in Providers.
            Dispatcher.Invoke(new Action(delegate
            {
                Providers.Add(manager);
            }));


            manager.LoggerAttached += Device_LoggerAttached;
            manager.LoggerRemoved += Device_LoggerRemoved;
            if (manager is MiWiManager)
            {
                // AnnounceMe is called only for a manager that is already enabled.
                if (manager.Enabled)
                    (manager as MiWiManager).AnnounceMe();
            }
        }

        void CommManager_InterfaceRemoved(DeviceProviderBase provider)
        {
            // Providers is changed only on the UI thread, the same as in InterfaceAttached.
            Dispatcher.Invoke(new Action(delegate
            {
                Providers.Remove(provider);
            }));
        }
#endregion

#region File Initialization

        internal static void InitializeFile()
        {
            // Upgrade runs while CallUpgrade is true; clearing the flag keeps it from running
            // again on later starts once settings are saved, which Window_Closing does.
            if (LORRIRIA.Properties.Settings.Default.CallUpgrade)
            {
                LORRIRIA.Properties.Settings.Default.Upgrade();
                LORRIRIA.Properties.Settings.Default.CallUpgrade = false;
            }
        }

#endregion

#region UI Code

        private void UpdateUIStatus(string text)
        {
            StatusText = text;
        }

        private void AppendLogError(string error)
        {
            AppendLogError(new MTError(error));
        }

        public void AppendLogError(MTError error)
        {
            // After the window has closed, errors are dropped without being shown or written.
            if (_isClosed)
                return;

            // BeginInvoke queues the entry on the error dialog's thread without waiting, so this
            // method can be called from non-UI threads.
            errorDlg.Dispatcher.BeginInvoke(new Action(delegate
            {
                errorDlg.AddLogError(error);
            }));

            // The log line holds the message, then the description and the exception text, each on
            // a new line and only when present.
            StringBuilder msg = new StringBuilder();
            msg.Append(error.Message);

            if (!string.IsNullOrWhiteSpace(error.Description))
            {
                msg.AppendLine();
                msg.Append(error.Description);
            }

            if (error.Exception != null)
            {
                msg.AppendLine();
                msg.Append(error.Exception.ToString());
            }

            // A failed write to the notification log is not thrown; the failure is shown as a
            // separate entry in the error dialog.
            try
            {
                notificationsLogWriter.WriteLine(msg.ToString());
            }
            catch (Exception ex)
            {
                MTError logError = new MTError(LORRIRIA.Properties.ExceptionsRes.UnableToSaveNotificationLogColon + Environment.NewLine + ex.GetInnerMessage(), ex);

                errorDlg.Dispatcher.BeginInvoke(new Action(delegate
                {
                    errorDlg.AddLogError(logError);
                }));
            }
        }

        private void btnMakeError_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Sends a fixed sample error with no exception through the normal logging path.
            AppendLogError(new MTError("Some Error", null, "FW 7", "Some Description"));
        }

        #endregion

        #region Dragging files into program

        private void DatasetViewTree_ExplorerDragImport(LORRIRIA.DirectoryClasses.DirectoryTreeView sender, LORRIRIA.DirectoryClasses.ExplorerDragImportEventArgs e)
        {
            Import(e.Files, e.Folders);
        }

        /// <param name="files">File paths to import</param>
        /// <param name="folders">Folder paths to import</param>
        void Import(IEnumerable<string> files, IEnumerable<string> folders, string destinationFolderPath = "")
        {
            // The database is reset before ImportResultsDialog runs the import; its progress and
            // completion callbacks below drive the taskbar progress.
            MTDB.Reset();
            ImportResultsDialog.Import(this, files, folders, destinationFolderPath, ProgressDialog_ProgressChanged,  ProgressDialog_Completed);
        }

        void ProgressDialog_Completed(object sender, EventArgs e)
        {
            //UI Thread
            this.taskbarInfo.ProgressState = TaskbarItemProgressState.None;
            this.taskbarInfo.ProgressValue = 0;
        }

        void ProgressDialog_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //UI Thread
            if(this.taskbarInfo.ProgressState != TaskbarItemProgressState.Normal)
                this.taskbarInfo.ProgressState = TaskbarItemProgressState.Normal;

            // Progress comes as a percentage and the taskbar expects 0 to 1; for example, 45
            // becomes 0.45.
            this.taskbarInfo.ProgressValue = e.ProgressPercentage / 100d;
        }

#endregion

        void Device_LoggerRemoved(VelleNix.Device device)
        {
            // Calls from other threads re-run this method through Dispatcher.Invoke and wait for
            // it, so everything below runs on the UI thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(delegate
                {
                    Device_LoggerRemoved(device);
                }));

                return;
            }

            lock (addRemoveLock)
            {
                // Cloud removal starts on a background task before the duplicate check, so it runs
                // even for a device that was already removed.
                if (device.IsCloudEnabled())
                {
                    Task.Factory.StartNew(() => CloudManager.Manager.RemoveDevice(device.SerialNumber));
                }

                // A second removal event for the same device changes nothing here.
                if (!Devices.Contains(device))
                {
                    DebugOut.WriteLine("MainWindow", "Device_LoggerRemoved: already removed, {0}", device.SerialNumber);
                    return;
                }

                // The selection is rebuilt without the removed device: the current selection is
                // copied, cleared with SelectedIndex -1, and every other item is selected again.
                List<Device> items = lstDevices.SelectedItems.OfType<Device>().ToList();
                lstDevices.SelectedIndex = -1;

                foreach (var item in items)
                {
                    if (!item.Equals(device))
                        lstDevices.SelectedItems.Add(item);
                }

                MiWiDevice miWiDevice = device as MiWiDevice;

                // A non-MiWi device leaves Devices only when its parent is in Devices and that
                // parent is not a MiWi device; otherwise it stays and the case is only logged.
                if (miWiDevice == null)
                {
                    Device mainDevice = Devices.FirstOrDefault(a => a == device.Parent);
                    if (mainDevice != null && mainDevice is MiWiDevice == false)
                    {
                        DebugOut.WriteLine("MainWindow", "Device_LoggerRemoved: removing segmented device. Properly identified as child {0}", device.SerialNumber, device.GetHashCode());
                        Devices.Remove(device);
                    }
                    else
                        DebugOut.WriteLine("MainWindow", "Device_LoggerRemoved: removing segmented device. IMPROPERLY identified as child {0}", device.SerialNumber, device.GetHashCode());
                }
                else
                {
                    // Foreign MiWi devices are removed at once. The user's own stay listed and get
                    // an offline time stamp, recorded only the first time.
                    if (!miWiDevice.IsMine)
                    {
                        DebugOut.WriteLine("MainWindow", "Device_LoggerRemoved: removing foreign device, {0}/{1}", miWiDevice.SerialNumber, miWiDevice.GetHashCode(), miWiDevice.MyEndPointAddress.LongAddress);
                        Devices.Remove(device);
                    }
                    else
                    {
                        lock (_offlineTimeoutDictionary)
                        {
                            if (!_offlineTimeoutDictionary.ContainsKey(miWiDevice))
                            {
                                DebugOut.WriteLine("MainWindow", "Device_LoggerRemoved: adding offline timeout, {0}/{1}", miWiDevice.SerialNumber, miWiDevice.GetHashCode());
                                _offlineTimeoutDictionary.Add(miWiDevice, DateTime.UtcNow);
                            }
                            else
                            {
                                DebugOut.WriteLine("MainWindow", "Device_LoggerRemoved: already removed in a previous call {0}/{1}", miWiDevice.SerialNumber, miWiDevice.GetHashCode());
                            }
                        }

                        // With offline notification on, a device whose status is Missing gets a
                        // lost-contact device error; any other status gets a went-offline message
                        // with its serial number and ID.
                        if (LORRIRIA.Properties.Settings.Default.WirelessNotifyOnOffline)
                        {
                            if (miWiDevice.OnlineStatus == enumDeviceOnlineStatus.Missing)
                                AppendLogError(new MTDeviceError(device, LORRIRIA.Properties.Resources.LostContactWithDevice));
                            else
                                AppendLogError(new MTError(string.Format(LORRIRIA.Properties.Resources.DeviceWentOfflineFormat, device.SerialNumber, device.ID)));
                        }
                    }
                }

                //Lost connection in realtime and it's a serial connected device
                if (device.IsRealtimeReading && miWiDevice == null)
                {
                    device.StopRealtime();
                    AppendLogError(new MTDeviceError(device, LORRIRIA.Properties.Resources.LostContactWithDeviceDuringRealTime));
                    Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.LostContactWithDeviceDuringRealTimeFormat, device.SerialNumber, device.ID));
                }

                // This cleanup runs for every device that passed the duplicate check, including
                // MiWi devices kept in Devices while offline.
                UnsubscribeDeviceEvents(device);

                CheckRemoveFromDelayStartQueue(device);
                
                lstStopDateDevices.Remove(device);
            }
        }
    }
}
