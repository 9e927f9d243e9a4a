/*
 * Decides when the device, cloud and download commands are enabled, and runs the cloud add, cloud
 * remove and cloud download actions for the main window. Each CanExecute handler combines the
 * lstDevices selection, user permissions, trial state and cloud login state. The add and remove
 * handlers first confirm a cloud login. They then place the chosen devices in _devicesToCloud or
 * _devicesToUncloud, which the matching CanExecute handlers check so those devices are excluded
 * while work is in flight. The work runs as a dialog's worker delegate, and dialog updates go back
 * through the Dispatcher. Cloud download runs a dialog to collect loggers and a time range,
 * downloads each logger, starts a long-running upload task per dataset, and tracks those tasks in
 * a locked dictionary until they finish or the user cancels.
 */
using VelleNix;
using VelleNix.Definitions;
using MT.Cloud.Common;
using LORRIRIA.Cloud;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;
using LORRIRIA.Cloud.API;
using LORRIRIA.Workflows.UI;
using System.Threading.Tasks;
using System.Windows.Threading;
using Microsoft.Win32;
using PsychroLib;
using ActiproSoftware.Windows.Controls.Docking;
using Microsoft.Exchange.WebServices.Data;
using LORRIRIA.PrivateLabel;
using System.Net.NetworkInformation;
using System.Windows.Automation.Peers;

using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows;
using LORRIRIA.Workflows.VMs;
using MTControls;
using Drarivia;
using Task = System.Threading.Tasks.Task;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        #region Device Commands

        private void ApplyEngineeringUnitCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var selected = lstDevices.SelectedItems.Cast<Device>().ToList();
            // Counts selected devices with a non-null Stream whose HardwareName is "HW"; devices
            // without a stream count as not HW.
            int numHWLoggersNotNull = selected.Count(delegate (Device a) { if (a.Stream != null) return a.Stream.HardwareName.Equals("HW"); return false; });
            // The selection must be all HW or all non-HW, e.g. 3 selected with 1 HW gives 1, which
            // is neither 0 nor 3, so the command is disabled; every selected device must also
            // support engineering units.
            e.CanExecute = Secure.CurrentUserHasPermission(UserPermissions.ModifyDeviceSettings) && !Secure.IsTrialExpired && (numHWLoggersNotNull == 0 || numHWLoggersNotNull == selected.Count) && selected.Count() > 0 && selected.All(device => device.Features.HasEngineeringUnits);
            e.Handled = true;
        }

        private void LCDScreenshotCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Device device = lstDevices.SelectedItem as Device;
            // Needs exactly one selected, COM-connected device with a display, excluding wireless
            // MiWi devices, and advanced mode on.
            e.CanExecute = IsAdvancedModeEnabled && lstDevices.SelectedItems.Count == 1 && device != null && device.COMConnected && device.Features.HasDisplay && !(device is MiWiDevice) && !Secure.IsTrialExpired;
            e.Handled = true;
        }

        private void ProgramSerial_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var device = lstDevices.SelectedItem as Device;
            e.CanExecute = lstDevices.SelectedItems.Count == 1 && device != null && device.COMConnected && !(device is MiWiDevice) && !Secure.IsTrialExpired;
            e.Handled = true;
        }

        private void UpdateFirmwareManual_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Device device = lstDevices.SelectedItem as Device;
            // Outside advanced mode the device must also be unarmed with BatteryLife of at least
            // 20, e.g. 19 disables it unless advanced mode is on; a device reading in real time is
            // always excluded.
            e.CanExecute = IsTechSupportModeEnabled && lstDevices.SelectedItems.Count == 1 && device != null && device.COMConnected && device.Features.HasBootloader && !(device is MiWiDevice) && !device.IsRealtimeReading && (IsAdvancedModeEnabled || (!device.IsArmed && device.PowerStatus.BatteryLife >= 20)) && !Secure.IsTrialExpired;
            e.Handled = true;
        }

        private void PressureCoefficients_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The as-cast yields null for anything that is not a PR140, so any other device type
            // disables the command.
            var device = lstDevices.SelectedItem as PR140;
            e.CanExecute = IsTechSupportModeEnabled && lstDevices.SelectedItems.Count == 1 && device != null && device.COMConnected && !Secure.IsTrialExpired;
            e.Handled = true;
        }

        private void Claim_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // OfType drops non-MiWi devices, so in a mixed selection only the MiWi devices are
            // counted and checked.
            var selected = lstDevices.SelectedItems.OfType<MiWiDevice>();
            // Claim needs every selected MiWi device to be connected, idle and not yet owned by
            // this station; one non-qualifying device disables it.
            e.CanExecute = Secure.CurrentUserHasPermission(UserPermissions.ClaimReleaseWireless) && selected.Count() > 0 && selected.All(device => device.COMConnected && !device.IsBusy && !device.IsMine) && !Secure.IsTrialExpired;
            e.Handled = true;
        }

        private void Release_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var selected = lstDevices.SelectedItems.OfType<MiWiDevice>();
            // Release is looser than Claim: one connected device owned by this station is enough,
            // and busy devices are not excluded.
            e.CanExecute = Secure.CurrentUserHasPermission(UserPermissions.ClaimReleaseWireless) && selected.Count() > 0 && selected.Any(device => device.COMConnected && device.IsMine) && !Secure.IsTrialExpired;
            e.Handled = true;
        }

        private void Locate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var selected = lstDevices.SelectedItems.OfType<BoardWMiWiDevice>();
            // No permission check here; one connected, owned, idle BoardWMiWiDevice in the
            // selection enables Locate.
            e.CanExecute = selected.Count() > 0 && selected.Any(device => device.COMConnected && device.IsMine && !device.IsBusy) && !Secure.IsTrialExpired;
            e.Handled = true;
        }

        #endregion //Device Commands

        #region File Commands

        private void ManageWorkflows_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var view = new WorkflowManagementDialog()
            {
                Owner = this
            };
            var viewModel = new WorkflowManagementVM(new ViewService(view));
            view.DataContext = viewModel;
            // The dialog's result is not checked, so default workflow settings are saved from the
            // view model however the dialog closes.
            view.ShowDialog();
            Preferences.DefaultWorkflowSettings = viewModel.DefaultSettings.ToSettings();
        }

        #endregion //File Commands

        #region Cloud Commands

        private bool CheckAccountConnectivity()
        {
            var clientKey = Preferences.CloudConfiguration.Key;
            // Returns true at once when already logged in; otherwise the caller's result depends
            // on the login flow below.
            if (CloudManager.Manager.IsLoggedIn)
                return true;
            else
                return DisplayCloudLogin();
        }

        private bool DisplayCloudLogin()
        {
            // Logs out and clears the cloud configuration before prompting, so the settings dialog
            // opens from a logged-out state; its ShowOptionsDialog result decides whether the
            // calling command continues.
            CloudManager.Manager.Logout();
            CloudManager.ClearConfiguration(false);
            MessageBox.Show(this
                , CloudRes.MustBeLoggedIn
                , CloudRes.LoginRequired);
            var dialog = new SettingsDialog();
            dialog.CloudTab.IsSelected = true;
            return ShowOptionsDialog(dialog);
        }

        private void CloudAddDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var hasSecurability = Secure.CurrentUserHasPermission(UserPermissions.AddRemoveCloudDevices);
            var selected = lstDevices.SelectedItems.Cast<Device>();
            // When logged in, a device qualifies only if it is not already being added and its
            // serial is not yet claimed by the account; when logged out the claim list cannot be
            // read, so any owned, connected device qualifies.
            e.CanExecute = PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService && !Secure.IsTrialExpired & hasSecurability &&
                    selected.Any(d => d.IsMine() && d.COMConnected &&
                    (CloudManager.Manager.IsLoggedIn ?
                     !_devicesToCloud.Contains(d) && !CloudManager.Manager.LoggersClaimedByMyAccount.Contains(d.SerialNumber)
                      : //We're not logged in so we can't get any information.
                     true));
            // The footer text is refreshed from the permission on every evaluation, whether or not
            // the command ends up enabled.
            Extensions.UpdateFooterTextFromPermission(DeviceCommands.CloudAddDevice, hasSecurability);
        }

        private void CloudAddDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!CheckAccountConnectivity()) return;

            // The counts are taken at click time, but selected is a deferred query over a snapshot
            // array, so its claim filter runs again each time it is enumerated, including inside
            // AddLoggers.
            var addParams = new
            {
                selected = from device in lstDevices.SelectedItems.Cast<Device>().ToArray()
                           where device.COMConnected && device.IsMine() && !CloudManager.Manager.LoggersClaimedByMyAccount.Contains(device.SerialNumber)
                           select device,
                currentDeviceCount = CloudManager.Manager.LoggersClaimedByMyAccount.Length,
                maxDeviceCount = CloudManager.Manager.MaximumAllowedLoggers
            };
            // Materialised once so the same devices are added to and later removed from
            // _devicesToCloud.
            var adding = addParams.selected.ToArray();
            // Marking these devices makes CloudAddDevice_CanExecute skip them until the dialog
            // closes and they are removed again below.
            _devicesToCloud.AddMany(adding);
            // Deferred with BeginInvoke, so the Executed handler returns before the upload dialog
            // is built and shown.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var dialog = new UploadLoggersDialog(addParams.currentDeviceCount, addParams.maxDeviceCount)
                {
                    Title = VelleNix.Properties.Resources.Uploading,
                    Owner = this
                };
                // The delegate runs as the dialog's worker; UI calls on the dialog go through
                // Dispatcher.Invoke, and a true dialog result triggers a device display refresh.
                if (dialog.RunWorkerThreadShowDialog(delegate (object dgSender, DoWorkEventArgs dgE)
                {
                    this.Dispatcher.Invoke(() => dialog.BeginUpload());
                    // EnableMapTemperaturePrompt is called with a second argument of false before
                    // the upload and true after it, only when map temperature is on and manually
                    // promptable.
                    if (CloudManager.Manager.MapTemperature)
                    {
                        if (CloudManager.Manager.MapTemperatureManuallyPromptable)
                        {
                            Helpers.EnableMapTemperaturePrompt(false, false);
                        }
                    }
                    List<DeviceCloudResult> result = new List<DeviceCloudResult>();

                    // task.Wait blocks the worker thread, not the UI thread, while BusyControl
                    // spans the AddLoggers call.
                    using (new BusyControl(this))
                    {
                        var task = CloudManager.Manager.AddLoggers(addParams.selected);
                        task.Wait();
                        result = task.Result;
                    }
                    if (CloudManager.Manager.MapTemperature)
                    {
                        if (CloudManager.Manager.MapTemperatureManuallyPromptable)
                        {
                            Helpers.EnableMapTemperaturePrompt(false, true);
                        }
                    }
                    this.Dispatcher.Invoke(() => dialog.UploadCompleted(result));
                }) == true)
                {
                    UpdateDeviceDisplay();
                }
                _devicesToCloud.RemoveMany(adding);
                // Picks added devices that the cloud's local information shows as claimed, active
                // for this account and armed, and that are also armed locally; the filter is lazy
                // and runs again when the email helper enumerates it.
                IEnumerable<Device> dList = adding.Where((d) =>
                {
                    var dInfo = CloudManager.Manager.GetLocalDeviceInformation(d);
                    return dInfo.ClaimedOnCloud & dInfo.IsActiveForMyAccount & dInfo.IsArmed & d.IsArmed;
                });
                if (dList.Count() > 0)
                {
                    // This code already runs on the dispatcher thread through BeginInvoke, so
                    // Invoke runs the confirmation inline.
                    this.Dispatcher.Invoke(() =>
                    {
                        if (Confirm(LORRIRIA.Properties.CloudRes.ArmedLoggersWereSkipped))
                        {
                            using (new BusyControl(this))
                            {
                                MTError error = new MTError();
                                // On failure a returned error is logged; a null error is reported
                                // with the resource message that the mail client is not present.
                                var tResult = ManualEmailHelper.SendDeviceErrorsEmail(dList, out error);
                                if (tResult)
                                {
                                    Helpers.DisplayMoreInfoDialog(this, VelleNix.Properties.Resources.SendEmailSuccess, VelleNix.Properties.Resources.SendEmailSuccessDetails);
                                }
                                else
                                {
                                    if (error != null)
                                        this.AppendLogMTError(error);
                                    else
                                    {
                                        Helpers.DisplayMoreInfoDialog(this, VelleNix.Properties.Resources.SendEmailFailed, VelleNix.Properties.Resources.SendEmailOutlookNotPresent);
                                    }
                                }
                            }
                        }
                    });

                }
            }));
        }

        private void CloudRemoveDevice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var hasSecurability = Secure.CurrentUserHasPermission(UserPermissions.AddRemoveCloudDevices);
            var selected = lstDevices.SelectedItems.Cast<Device>();
            // Unlike add, removal requires being logged in, and each candidate must be owned, not
            // already being removed and claimed by the account.
            e.CanExecute = PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService && CloudManager.Manager.IsLoggedIn && !Secure.IsTrialExpired & hasSecurability &&
                             selected.Any(d => d.IsMine() && !_devicesToUncloud.Contains(d) &&
                                  CloudManager.Manager.LoggersClaimedByMyAccount.Contains(d.SerialNumber));
            Extensions.UpdateFooterTextFromPermission(DeviceCommands.CloudRemoveDevice, hasSecurability);
        }

        private void CloudRemoveDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!CheckAccountConnectivity()) return;

            // No COMConnected condition here, so disconnected devices that are claimed and owned
            // are still removed.
            var removeParams = new
            {
                selected = from device in lstDevices.SelectedItems.Cast<Device>().ToArray()
                           where device.IsMine() && CloudManager.Manager.LoggersClaimedByMyAccount.Contains(device.SerialNumber)
                           select device
            };

            var removing = removeParams.selected.ToArray();
            _devicesToUncloud.AddMany(removing);
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Built without device counts, unlike the add dialog, because removal does not
                // check the account's logger limit.
                var dialog = new UploadLoggersDialog()
                {
                    Title = VelleNix.Properties.Resources.Uploading,
                    Owner = this
                };
                if (dialog.RunWorkerThreadShowDialog(delegate (object dgSender, DoWorkEventArgs dgE)
                {
                    this.Dispatcher.Invoke(() => dialog.BeginUpload());

                    List<DeviceCloudResult> result = new List<DeviceCloudResult>();
                    using (new BusyControl(this))
                    {
                        var task = CloudManager.Manager.RemoveLoggers(removeParams.selected);
                        task.Wait();
                        result = task.Result;
                    }
                    this.Dispatcher.Invoke(() => dialog.UploadCompleted(result));
                }) == true)
                {
                    UpdateDeviceDisplay();
                }
                // Clears the in-flight marks after the dialog closes, whatever its result, so the
                // command can be enabled for these devices again.
                _devicesToUncloud.RemoveMany(removing);
            }));
        }

        /// <summary>
        /// Success returns true. Deactivated schedules the deactivation handling and also returns
        /// true. SoftwareBlocked shows an update message asynchronously and returns false.
        /// AccessDenied and InvalidCredentials log an error only when notifyOnException is set.
        /// Every other result is just traced and returns false.
        /// </summary>
        private bool HandleGenericCloudResult(CloudResult result, bool notifyOnException = true)
        {
            if (result.IsSuccess()) return true;
            switch (result)
            {
                case CloudResult.Deactivated:
                    {
                        this.Dispatcher.BeginInvoke(new Action(() => ProcessDeactivatedCloudAccount()));
                        return true;
                    }
                case CloudResult.SoftwareBlocked:
                    {
                        DebugOut.WriteLine("Cloud", "Software is blocked.");
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            var resultCheckVersion = MessageBox.Show(this, CloudRes.SoftwareUpdateRequiredMessage, CloudRes.UpdateRequired);
                        }));
                        return false;
                    }
                case CloudResult.AccessDenied:
                case CloudResult.InvalidCredentials:
                    {
                        DebugOut.WriteLine("Cloud", "Got {0}", result);
                        if (notifyOnException)
                        {
                            MTError error = new MTError(CloudRes.UnableToConnectToCloud.AddCloudResultCode(result));
                            this.AppendLogError(error);
                        }
                        return false;
                    }
                default:
                    {
                        DebugOut.WriteLine("Cloud", "Got {0}", result);
                        return false;
                    }
            }
        }
        #endregion //Cloud Commands

        #region View Data Commands

        private void CloudViewData_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever the label offers a cloud service; no login, permission or trial
            // check applies.
            e.CanExecute = PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService;
        }

        private void CloudViewData_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the label's cloud summary page in the browser.
            Helpers.OpenBrowser(PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.SummaryUrl);
        }

        private void CloudDownloadData_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var hasSecurability = Secure.CurrentUserHasPermission(UserPermissions.DownloadData);
            // Requires the cloud service, an active (non-expired) install and the DownloadData
            // permission; login is checked only when the command runs.
            e.CanExecute = PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService & !Secure.IsTrialExpired && hasSecurability;
            Extensions.UpdateFooterTextFromPermission(DeviceCommands.CloudDownloadData, hasSecurability);
        }

        private void CloudDownloadData_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A failed or declined login ends the command before the download dialog opens.
            if (!CheckAccountConnectivity()) return;

            var view = new CloudDownloadDialog()
            {
                Owner = this
            };
            var viewModel = new CloudDownloadVM(new ViewService(view));
            view.DataContext = viewModel;
            // Only a true dialog result continues; the times are converted to UTC so they can be
            // compared with the device timestamps below.
            if (view.ShowDialog() == true)
            {
                // get the selected devices, dates
                var workingParams = new
                {
                    deviceInfos = viewModel.CloudDevices.Where(a => a.IsSelected).ToArray(),
                    startTimeUtc = viewModel.StartTime.ToUniversalTime(),
                    endTimeUtc = viewModel.EndTime.ToUniversalTime()
                };

                // initialize a dialog
                var dialog = new ProgressDialog(VelleNix.Properties.Resources.Downloading, true)
                {
                    Title = String.Empty,
                    SupportsCancellation = true,
                    IsIndeterminate = false,
                    CancelText = LORRIRIA.Properties.Resources.Cancel,
                    Owner = this
                };

                List<Dataset> downloadedDatasets = new List<Dataset>();
                // Maps each device to its DeviceDownloadStatus entries with an upload still
                // pending. The worker thread and the upload tasks share it, so reads and removals
                // are taken under a lock on it. Each entry is removed when its upload ends.
                var deviceChecklist = new Dictionary<Device, List<DeviceDownloadStatus>>(new DeviceEqualityComparer());

                // store the result of a download, to use after the download completes
                var result = CloudResult.Success;

                /// <summary>
                /// Worker thread that runs while the progress dialog is being displayed.
                /// </summary>
                System.ComponentModel.DoWorkEventHandler workerThread = delegate (object senderInner, DoWorkEventArgs eInner)
                {
                    // With nothing selected the worker stops at once with UserAbort and no device
                    // is contacted.
                    if (workingParams.deviceInfos.Length == 0)
                    {
                        // There were no items selected, User did something unfortunate.
                        // Tell the world and give them the abortside of things.
                        result = CloudResult.UserAbort;
                        return;
                    }

                    using (new BusyControl(dialog))
                    {
                        DateTime endVal = workingParams.endTimeUtc;
                        DateTime startVal = workingParams.startTimeUtc;

                        WebRequestWrapper wrapper = new WebRequestWrapper();

                        // When ShouldDownload is set, the loggers are fetched and downloaded here;
                        // otherwise DownloadCloudDevices does the whole job and the worker
                        // returns.
                        if (((bool)viewModel.ShouldDownload))
                        {
                            //Load up devices.
                            Task<List<Device>> downloadTask = wrapper.GetLoggersAsync(true, false, workingParams.deviceInfos.Select(dl => dl.SerialNumber).ToArray());
                            downloadTask.Wait();
                            var deviceList = downloadTask.Result;

                            foreach (var item in deviceList)
                            {
                                // Dictionary.Add throws if the comparer treats two returned
                                // devices as equal.
                                deviceChecklist.Add(item, new List<DeviceDownloadStatus>());
                            }

                            // Every requested serial must come back; any shortfall or surplus
                            // throws, ending the worker with an error message about retrieving the
                            // cloud device.
                            if (deviceList.Count() == workingParams.deviceInfos.Length)
                            {
                                foreach (var item in deviceList)
                                {
                                    // Checked before each device; on cancel it waits for the
                                    // newest pending upload of each device that still has one,
                                    // then ends with UserAbort.
                                    if (dialog.CancellationPending)
                                    {
                                        Task[] pending;
                                        lock (deviceChecklist)
                                        {
                                            pending = deviceChecklist.Values.Where(a => a.Any()).Select(a => a.Last().StopTask).ToArray();
                                        }
                                        Task.WaitAll(pending);
                                        eInner.Cancel = true;
                                        result = CloudResult.UserAbort;
                                        return;
                                    }

                                    dialog.Report(item.SerialNumber);

                                    ///Download part
                                    var details = item.GetDetailedIdentification();
                                    // The start is the later of the device's start and the
                                    // requested start, e.g. a device started at 10:00 with 08:00
                                    // requested uses 10:00; an unset device start falls back to a
                                    // fixed early date.
                                    DateTime start = (details.StartTime == DateTime.MinValue ? new DateTime(1998, 5, 12) : details.StartTime);
                                    start = start.CompareTo(startVal) > 0 ? start : startVal;
                                    // The end is the earlier of the last sample, or TimeShift if
                                    // none, and the requested end.
                                    DateTime end = (details.LastSampleTime == DateTime.MinValue ? details.TimeShift : details.LastSampleTime);
                                    end = end.CompareTo(endVal) > 0 ? endVal : end;
                                    item.StopTime = end;
                                    item.StartTime = start;

                                    // An empty or reversed window skips the device, so it gets no
                                    // status entry and no dataset.
                                    if (item.StopTime.CompareTo(item.StartTime) > 0)
                                    {
                                        DeviceDownloadStatus status = new DeviceDownloadStatus(item);

                                        // Registered before downloading so the wait and cancel
                                        // logic can see the pending upload.
                                        deviceChecklist[item].Add(status);

                                        // The download runs synchronously on the worker; only the
                                        // upload below is handed to a separate task, so the next
                                        // device can download while earlier datasets upload.
                                        item.Download(event_handler: OnStreamBufferChanged);

                                        Dataset set = item.GetDataset(item.Channels);
                                        downloadedDatasets.Add(set);

                                        status.DatasetGuid = set.Header.Guid.ToString();
                                        status.DatasetCount = set.DataBuffer.Count;

                                        // The task reference is kept on the status so cancel and
                                        // wait loops can block on it.
                                        status.StopTask = Task.Factory.StartNew(delegate ()
                                        {
                                            try
                                            {
                                                UploadResult uploadResult = new UploadResult();

                                                using (CloudFileUploadContainer container = CloudManager.Manager.CreateUploadContainer(set.DataBuffer.Count))
                                                using (container.BeginUpload())
                                                {
                                                    //Adding the result from the individual upload.
                                                    DeviceCloudResult res = set.UploadToCloud(item);
                                                    res.IsAdditionalUpload = deviceList.Count() > workingParams.deviceInfos.Length;
                                                    status.Result = res.CloudResult;
                                                    status.DatasetCount = res.UploadedDatapointCount;
                                                    status.Uploaded = container.Completed;

                                                    // Notify the user if the result is a failure.
                                                    if (!res.CloudResult.IsSuccess()) result = res.CloudResult;
                                                }
                                            }
                                            catch (Exception downloadingUnsyncedDataException)
                                            {
                                                this.AppendLogError(new MTError(downloadingUnsyncedDataException));
                                                status.Error = downloadingUnsyncedDataException;
                                            }
                                            finally
                                            {
                                                // Runs on success, error or exception, so a status
                                                // always leaves the checklist and the wait loop can
                                                // end.
                                                lock (deviceChecklist)
                                                {
                                                    deviceChecklist[item].Remove(status);
                                                }
                                            }
                                        }
                                        // Of note, this is no longer an I/O bound task, but instead heavily a CPU-bound task,
                                        // as the heavy lifting is performed on the stream to create the data buffer (HW).
                                        , TaskCreationOptions.LongRunning);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception($"{LORRIRIA.Cloud.API.ApiRes.CannotRetrieveCloudDevice} {VelleNix.Properties.Resources.SupportLORRIRIATechSupport}");
                            }
                        }
                        else
                        {
                            DownloadCloudDevices(senderInner, workingParams.deviceInfos, startVal, endVal, downloadedDatasets, deviceChecklist, ref result);
                            return;
                        }

                        Device[] downloadedDevices = deviceChecklist.Select(DevicePair => DevicePair.Key).ToArray();

                        // once all devices are finished downloading, upload
                        Task[] tasks;
                        lock (deviceChecklist)
                        {
                        // For each device this takes the leading run of unfinished upload tasks,
                        // stopping at the first finished one. If that throws, the device's full
                        // task list is used instead after logging.
                        tasks = (from dl in downloadedDevices.Select(delegate (Device d)
                        {
                            try
                            {
                                return deviceChecklist[d].TakeWhile(a => !a.StopTask.IsCompleted).Select(a => a.StopTask).ToArray();
                            }
                            catch (InvalidOperationException ex)
                            {
                                Debug.WriteLine($"Informational Errors: {ex.Message}");
                                this.AppendLogError(new MTError(ex));
                                return deviceChecklist[d].Select(a => a.StopTask).ToArray();
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine($"Unknown Exception: {ex.Message}");
                                this.AppendLogError(new MTError(ex));
                                return deviceChecklist[d].Select(a => a.StopTask).ToArray();
                            }
                        })
                                        where dl.Length > 0
                                        select dl).SelectMany(x => x).ToArray();
                        }

                        // while there are things to do, wait
                        while (tasks.Any())
                        {
                            // On cancel the user confirms: OK sets UserAbort and waits at most
                            // 5000 ms for uploads before returning; Cancel clears the flag and
                            // keeps waiting.
                            if (dialog.CancellationPending)
                            {
                                if (this.Dispatcher.Invoke(() => MessageBox.Show(this,
                                    LORRIRIA.Cloud.API.ApiRes.CancelingThisOperation,
                                    LORRIRIA.Cloud.API.ApiRes.CancelCloudOperation,
                                    MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel)) == MessageBoxResult.OK)
                                {
                                    result = CloudResult.UserAbort;
                                    Task.WaitAll(tasks, 5000);
                                    return;
                                }
                                else
                                { dialog.ResetCancellationPending(); }
                            }

                            // block until the next task is finished
                            Task.WaitAny(tasks, 5000);

                            lock (deviceChecklist)
                            {
                                // Rebuilt under the lock because the upload tasks remove their
                                // statuses concurrently.
                                tasks = (from dl in deviceChecklist.Keys.Select(d => deviceChecklist[d].TakeWhile(a => !a.StopTask.IsCompleted).Select(a => a.StopTask).ToArray()) where dl.Length > 0 select dl).SelectMany(x => x).ToArray();
                            }
                        }
                    }
                };

                // A worker exception is shown with its inner message; otherwise a non-success
                // shared result is shown as its numeric code.
                if (dialog.RunWorkerThreadShowDialog(workerThread) == false && dialog.Error != null)
                {
                    MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.ErrorDownloadingDataset, dialog.Error.GetInnerMessage()));
                    return;
                }
                else if (!result.IsSuccess())
                {
                    MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.ErrorDownloadingDataset, (int)result));
                }
            }
        }

        #endregion //View Cloud Data Commands
    }
}
