/*
 * Handles the main window's cloud connection and its Devices menu commands. Cloud login runs on a
 * background task, and each cloud API property change is logged. UI work from those changes goes
 * through the Dispatcher, and each change can update the stored cloud configuration. Logger state
 * queries are answered from the local Devices list. Device commands check the user's permission
 * and filter the selected devices by busy, running, ownership and password state. They then open a
 * dialog, start or stop devices asynchronously and write audit entries, with each async start or
 * stop adding to busyThreads. Download runs a BackgroundWorker that launches one download worker
 * per device and polls them until all finish or one fails.
 */
using System;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;


using VelleNix;
using MTCommon;

using MT.Cloud.Common;
using MT.Cloud.DB.API;
using static MT.Cloud.DB.API.MT4Api;
using MT.Cloud.Common.DB.ModelDefs;
using L = LORRIRIA.Properties.CloudRes;

using LORRIRIA.Reports;
using System.Diagnostics.CodeAnalysis;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Cloud;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
	#region Methods (48)

        #region CloudStuff

        /// <summary>
        /// Returns early when the private label offers no cloud service or a session is already
        /// logged in. Otherwise it logs in on a background task so the UI thread does not wait on
        /// the server.
        /// </summary>
        private void StartCloud()
        {
            if (!PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService)
            {
                return;
            }

            if (CloudManager.Manager.IsLoggedIn)
            {
                return;
            }

            try
            {
                // Inside the task the server configuration is updated first, then Login is called
                // with the key saved in Preferences.CloudConfiguration.
                Task.Factory.StartNew(()=>
                {
                    CloudManager.UpdateServerConfig();

                    CloudResult result = CloudManager.Manager.Login(Preferences.CloudConfiguration.Key, null);

                    // When HandleGenericCloudResult rejects the result, the stored configuration
                    // is cleared and the login UI is shown. Both steps are posted to the
                    // Dispatcher because this code runs off the UI thread.
                    if (!HandleGenericCloudResult(result, true))
                    {
                        this.Dispatcher.BeginInvoke(new Action(()=>
                        {
                            LORRIRIA.Cloud.CloudManager.ClearConfiguration(true);
                            DisplayCloudLogin();
                        }));
                    }
                });
            }
            catch(Exception ex)
            {
                // The error is logged with the innermost exception's message rather than rethrown,
                // so the window keeps running without a cloud session.
                MTError err = new MTError(
                    LORRIRIA.Properties.CloudRes.UnableToConnectToCloud,
                    ex, string.Empty, ex.GetBaseException().Message);

                this.AppendLogError(err);
            }
        }

        /// <summary>
        /// Logs out of the cloud. A failure is logged through AppendLogError instead of propagating
        /// to the caller.
        /// </summary>
        private void StopCloud()
        {
            try
            {
                CloudManager.Manager.Logout();
            }
            catch (Exception ex)
            {
                MTError err = new MTError(
                    LORRIRIA.Properties.CloudRes.UnableToDisconnectFromCloud,
                    ex, string.Empty, ex.GetBaseException().Message);

                this.AppendLogError(err);
            }
        }


        /// <summary>
        /// Answers the cloud's query by matching each queried logger to a local device on both
        /// serial number and hex ID. A logger is Inactive when it has no match, the device is not
        /// owned here, or its COM link is down. Otherwise it is Realtime or Active, and battery and
        /// RSSI are filled in. For inactive loggers those two values are left as they were.
        /// </summary>
        void Cloud_QueryLoggerStates(object sender, QueryLoggerStatesEventArgs e)
        {
            foreach (QueriedLogger logger in e.QueriedLoggers)
            {
                Device device = Devices.FirstOrDefault(d =>
                        Extensions.SerialIDsEqual(d.SerialNumber, logger.SerialNumber) &&
                        Extensions.HexIDsEqual(d.ID, logger.DeviceID));

                if (device is null)
                {
                    logger.LoggerState = LoggerStates.Inactive;
                }
                else
                {
                    if (!Extensions.IsMine(device))
                    {
                        logger.LoggerState = LoggerStates.Inactive;
                    }
                    else if (!device.COMConnected)
                    {
                        logger.LoggerState = LoggerStates.Inactive;
                    }
                    else
                    {
                        //Coming from hardware
                        if (device.IsRealtimeReading)
                        {
                            logger.LoggerState = LoggerStates.Realtime;
                        }
                        else
                        {
                            logger.LoggerState = LoggerStates.Active;
                        }

                        int batteryLifePercentage = -1;  //Not Available
                        byte rssi = 0;

                        if (device.Features.HasPowerStatus)
                        {
                            batteryLifePercentage = device.PowerStatus.BatteryLife;

                            // A dual-source logger on wall power with 80% battery is reported as
                            // -80, so the sign carries the wall-power flag. A reading of 0 stays 0
                            // either way.
                            if (device.Features.HasDualPowerSource &&
                                device.PowerStatus.WallPower)
                            {
                                batteryLifePercentage *= -1;   //Negate reading
                            }
                        }

                        // Only MiWi devices supply a wireless RSSI; wired devices report 0.
                        MiWiDevice miwi = device as MiWiDevice;
                        if (!(miwi is null))
                        {
                            rssi = miwi.WirelessStatus.RSSI;
                        }

                        logger.BatteryLifePercentage = batteryLifePercentage;
                        logger.RSSI = rssi;
                    }
                }

                DebugOut.WriteLine("Cloud_ApiPropertyChanged", string.Format("Logger {0} is in {1} reported state.", logger.SerialNumber, logger.LoggerState));
            }
        }

        /// <summary>
        /// Raised by the cloud API for each property change, possibly off the UI thread. Anything
        /// that touches the window is posted to the Dispatcher.
        /// </summary>
        void Cloud_ApiPropertyChanged(object sender, ApiPropertyChangedEventArgs e)
        {
            // Runs for every property: command CanExecute states are re-evaluated on the UI
            // thread, since login and connection state can change which commands are available.
            Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));

            switch (e.Prop)
            {
                case ApiProp.ConnectionState:
                    DebugOut.WriteLine("Cloud_ApiPropertyChanged", L.CloudApiPropertyChangedFormat, e.OldValue, e.NewValue, CloudManager.Manager.AccountState);

                    if (CloudManager.Manager.AccountState != UserAuth.ValidationResults.NoAvailableLicenses &&
                        !Preferences.CloudConfiguration.IsEnabled)
                    {
                        //The account isn't disabled due to a license count issue (caused by connection loss)
                        //AND this user has previously denied connection...Don't show them alerts.
                        break;
                    }

                    // The old and new values arrive as objects and are cast to ConnectionStates.
                    // Only a drop from Connected to Disconnected or OffLine, or the reverse,
                    // produces a log entry and a callback; other transitions are silent.
                    ConnectionStates oldState = (ConnectionStates)e.OldValue;
                    ConnectionStates newState = (ConnectionStates)e.NewValue;

                    if (oldState == ConnectionStates.Connected &&
                       (newState == ConnectionStates.Disconnected ||
                        newState == ConnectionStates.OffLine))
                    {
                        // The log entry is appended on the calling thread, while
                        // OnCloudDisconnected runs later on the UI thread.
                        AppendLogError(new MTError(LORRIRIA.Properties.CloudRes.CloudConnectionLost));
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            OnCloudDisconnected();
                        }));
                    }
                    else if ((oldState == ConnectionStates.Disconnected ||
                              oldState == ConnectionStates.OffLine) &&
                              newState == ConnectionStates.Connected)
                    {
                        AppendLogError(new MTError(LORRIRIA.Properties.CloudRes.CloudConnectionRegained));
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            OnCloudReconnected();
                        }));
                    }
                    break;

                case ApiProp.AccountState:
                    DebugOut.WriteLine("Cloud_ApiPropertyChanged", L.CloudAccountStatePropertyChangedFormat, e.OldValue, e.NewValue, CloudManager.Manager.ConnectionState);

                    UserAuth.ValidationResults newAuth = (UserAuth.ValidationResults)e.NewValue;

                    // Account changes are acted on only while connected with cloud enabled; an
                    // Error result is ignored entirely.
                    if (CloudManager.Manager.IsConnected &&
                        Preferences.CloudConfiguration.IsEnabled &&
                        newAuth != UserAuth.ValidationResults.Error)
                    {
                        switch (newAuth)
                        {
                            case UserAuth.ValidationResults.AccountIsDeactivated:
                            case UserAuth.ValidationResults.DoesntBelongToMultiSite:
                                // Deactivated accounts and accounts outside the multi-site group
                                // end in a logout and a modal notice on the UI thread.
                                this.Dispatcher.BeginInvoke(new Action(ProcessDeactivatedCloudAccount));
                                break;

                            // License-count results take no action here; the ConnectionState case
                            // uses NoAvailableLicenses to decide whether to keep showing
                            // connection alerts.
                            case UserAuth.ValidationResults.NoAvailableLicenses:
                            case UserAuth.ValidationResults.NoValueInAppComIDsField:
                                break;

                            case UserAuth.ValidationResults.InvalidEmailAndSignature:
                            case UserAuth.ValidationResults.InvalidPrivateLabel:
                            case UserAuth.ValidationResults.InvalidPrivateLabelAndSignature:
                            case UserAuth.ValidationResults.InvalidSignature:
                            // Every other result, including the listed signature and private-label
                            // failures, breaks into an attached debugger, clears the saved
                            // configuration and reopens the login UI.
                            default:
                                if (System.Diagnostics.Debugger.IsAttached)
                                {
                                    System.Diagnostics.Debugger.Break();
                                }
                                //No visual notification now. The Cloud API shuts us down and requerying the state was causing
                                //problems. Moving forward, clients shouldn't do this but leave it to cloud APi.

                                CloudManager.ClearConfiguration(true);
                                this.Dispatcher.BeginInvoke(new Action(()=>
                                {
                                    bool f = DisplayCloudLogin();
                                }));

                                break;
                        }
                    }
                    break;

                case ApiProp.CloudLoginKey:
                    DebugOut.WriteLine("Cloud_ApiPropertyChanged", L.CloudLoginKeyPropertyChanged);

                    // The whole key update runs on the UI thread. A blank key logs out. A new
                    // non-blank key replaces the configuration only while logged in and only when
                    // it differs from the stored one; when not logged in, nothing changes.
                    this.Dispatcher.BeginInvoke(new Action(()=> 
                    {
                        string newKey = e.NewValue.ToString();

                        if (string.IsNullOrWhiteSpace(newKey))
                        {
                            CloudManager.Manager.Logout();
                        }
                        else if (CloudManager.Manager.IsLoggedIn)
                        {
                            if (Preferences.CloudConfiguration.Key != newKey)
                            {
                                // A fresh configuration object is assigned, which also forces
                                // IsEnabled to true for the new key.
                                Preferences.CloudConfiguration = new CloudConfiguration
                                {
                                    Key = newKey,
                                    IsEnabled = true
                                };
                            }
                        }
                    }));

                    break;

                // Unlike CloudLoginKey, this runs on the calling thread and does not check login
                // state. It keeps the existing IsEnabled value and swaps only the key.
                case ApiProp.CloudLoginKeyRefreshed:
                    DebugOut.WriteLine("Cloud_ApiPropertyChanged", "Cloud login key refreshed.");

                    if (!string.IsNullOrWhiteSpace(e.NewValue.ToString()))
                    {
                        CloudConfiguration configuration = Preferences.CloudConfiguration;
                        configuration.Key = e.NewValue.ToString();
                        // The modified object is assigned back through the Preferences property,
                        // so its setter runs rather than only the object being mutated in place.
                        Preferences.CloudConfiguration = configuration;
                    }
                    break;

                // Only logged; the new maximum is read from CloudManager rather than from the
                // event arguments.
                case ApiProp.MaxLoggersCount:
                    DebugOut.WriteLine("Cloud_ApiPropertyChanged", L.CloudMaxLoggersCountPropertyChanged, CloudManager.Manager.MaximumAllowedLoggers);
                    break;
            }
        }

        /// <summary>
        /// Runs on the UI thread after a deactivation. The handler is detached first, so changes
        /// raised by the logout and the configuration clear are not delivered back to it. It is
        /// reattached only after the modal notice closes.
        /// </summary>
        private void ProcessDeactivatedCloudAccount()
        {
            DebugOut.WriteLine("Cloud_ApiPropertyChanged", "Cloud account deactivated.");

            CloudManager.Manager.ApiPropertyChanged -= this.Cloud_ApiPropertyChanged;
            StopCloud();
            CloudManager.ClearConfiguration(true);

            CloudAccountMessageBox messageBox = new CloudAccountMessageBox()
            {
                Owner = this
            };

            // The view model receives a ViewService wrapping the dialog plus two resource strings
            // describing the deactivation and logout.
            CloudAccountMessageVM vm = new CloudAccountMessageVM(new ViewService(messageBox),
                L.AccountDeactivated,
                L.LoggedOutDeactivated);

            messageBox.DataContext = vm;
            messageBox.ShowDialog();

            CloudManager.Manager.ApiPropertyChanged += this.Cloud_ApiPropertyChanged;

        }
        #endregion CloudStuff

        #region Data Management

        /// <summary>
        /// Closing the window is the only action taken here.
        /// </summary>
        private void menuExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion Data Management

        #region Devices Menu

        /// <summary>
        /// Opens a DevicePropertiesDialog with a list of the selected devices
        /// </summary>
        private void DeviceProperties_Click(object sender, RoutedEventArgs e)
        {
            // Non-MiWi devices are refreshed before the dialog opens, and any device whose refresh
            // throws is collected instead of aborting the loop. MiWi devices skip the refresh.
            if (lstDevices.SelectedItems.Count > 0)
            {
                Device[] _devices = lstDevices.SelectedItems.Cast<Device>().ToArray();
                List<Device> _boogered = new List<Device>();
                foreach (Device device in _devices)
                {
                    try
                    {
                        if (!(device is MiWiDevice))
                        {
                            device.Refresh();
                        }
                    }
                    catch
                    {
                        _boogered.Add(device);
                        continue;
                    }
                }
                if (_devices.Length == 0)
                {
                    MessageBox.Show(Properties.Resources.NoDevicesAreSelected, Properties.Resources.NoDevicesSelected);
                    return;
                }
                // The properties dialog opens only when every refresh succeeded; a single failure
                // blocks it for the whole selection.
                if (_boogered.Count == 0 && _devices.Length != 0)
                {
                    new DevicePropertiesDialog(_devices) { Owner = this }.ShowDialog();
                }
                else
                {
                    // One failure gives a message naming that device. Several failures are joined
                    // into one list with a line per device, each built from the per-device format
                    // with serial number and ID.
                    if(_boogered.Count == 1)
                    {
                        Device erroredDevice = _boogered[0];
                        MessageBox.Show(string.Format(Properties.Resources.UnableToGetPropertiesFromDevice, erroredDevice.SerialNumber, erroredDevice.ID));
                    }
                    else
                    {
                        string devices = Properties.Resources.UnableToGetPropertiesFromMultipleDevicesFormat;
                        string deviceFormat = Properties.Resources.MultipleDeviceErrorFormat;
                        string devicesList = string.Empty;
                        foreach (Device erroredDevice in _boogered)
                        {
                            devicesList += string.Format(deviceFormat + "\n", erroredDevice.SerialNumber, erroredDevice.ID);
                        }
                        MessageBox.Show(string.Format(devices, devicesList));
                    }
                }                
            }
        }

        /// <summary>
        /// Starts the selected devices with the start dialog
        /// </summary>
        private void Start_Click(object sender, RoutedEventArgs e)
        {
            // Without StartStopDevice permission the user gets a message and nothing else happens.
            if (!Security.Secure.CurrentUserHasPermission(Security.UserPermissions.StartStopDevice))
            {
                MessageBox.Show(Properties.SecurityRes.NoPermissionStart);
                return;
            }

            if (lstDevices.SelectedItems.Count > 0)
            {
                List<Device> allowedDevices = new List<Device>();

                Device[] selectedDevices = lstDevices.SelectedItems.Cast<Device>().ToArray();

                // A device qualifies when it is not busy, not running and not armed.
                // PromptPassword comes last in the condition, so the password prompt appears only
                // for devices that are otherwise idle.
                foreach (Device device in selectedDevices)
                {
                    if (!device.IsBusy)
                    {
                        if (!device.IsRunning && !device.IsArmed && PromptPassword(device))
                        {
                            allowedDevices.Add(device);
                        }
                    }
                }

                if (allowedDevices.Count == 0)
                {
                    return;
                }

                // DisplayCalPopups runs for the qualifying devices before the start dialog is
                // shown.
                DisplayCalPopups(allowedDevices);
                StartDialog startDialog = new StartDialog(allowedDevices.ToArray());
                startDialog.Owner = this;
                startDialog.ShowDialog();

                if (startDialog.DialogResult.Value)
                {
                    // The dialog's DataContext is a template device whose settings are passed to
                    // every StartAsync call and to the usage statistics.
                    Device tempDev = startDialog.DataContext as Device;

                    List<string> claimFailures = new List<string>();
                    foreach (Device device in allowedDevices)
                    {
                        // Ownership is checked only after the dialog is accepted. Unowned MiWi
                        // devices are recorded as "serial:ID", skipped, and reported together
                        // through DisplayUnclaimedDevices.
                        if ((device is MiWiDevice) && !(device as MiWiDevice).IsMine)
                        {
                            claimFailures.Add(string.Format("{0}:{1}", device.SerialNumber, device.ID));
                            continue;
                        }

                        device.StartAsync(startDialog.IsDelay, tempDev);
                        UsageStatistics.StatisticsManager.UsageStats.AppendStartStatistics(tempDev, UsageStatistics.UsageStatistics.StartType.FullStart);
                        Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.InitializedStartForDeviceFormat, device.SerialNumber, device.ID));
                        // Each asynchronous start adds one to the shared busyThreads counter, as
                        // QuickStart_Click and Stop_Click also do.
                        busyThreads++;
                    }

                    DisplayUnclaimedDevices(claimFailures);
                }
            }
        }

        /// <summary>
        /// Starts the selected devices with the same settings that they were last started with
        /// </summary>
        private void QuickStart_Click(object sender, RoutedEventArgs e)
        {
            if (!Security.Secure.CurrentUserHasPermission(Security.UserPermissions.StartStopDevice))
            {
                MessageBox.Show(Properties.SecurityRes.NoPermissionStart);
                return;
            }

            // There is no selection-count check here; an empty selection just passes empty lists
            // to DisplayCalPopups and DisplayUnclaimedDevices.
            IList<Device> devices = lstDevices.SelectedItems.Cast<Device>().ToList();
            DisplayCalPopups(devices);

            List<string> claimFailures = new List<string>();
            foreach (Device device in devices)
            {
                // Only the running state is checked before the password prompt, unlike
                // Start_Click, which also skips busy and armed devices.
                if (!device.IsRunning)
                {
                    if (PromptPassword(device))
                    {
                        if((device is MiWiDevice) && !(device as MiWiDevice).IsMine)
                        {
                            claimFailures.Add(string.Format("{0}:{1}", device.SerialNumber, device.ID));
                            continue;
                        }

                        // StartAsync is called without settings, and the statistics entry uses the
                        // device itself as the template.
                        device.StartAsync();
                        UsageStatistics.StatisticsManager.UsageStats.AppendStartStatistics(device, UsageStatistics.UsageStatistics.StartType.QuickStart);
                        Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.InitializedStartForDeviceFormat, device.SerialNumber, device.ID));
                        busyThreads++;
                    }
                }
            }

            DisplayUnclaimedDevices(claimFailures);
        }

        /// <summary>
        /// Starts real time recording on all the selected devices.  The devices being stopped will be either all single record
        /// devices or the same multi record device.
        /// </summary>
        private void StartRealtime_Click(object sender, RoutedEventArgs e)
        {
            // Counts eligible devices whose password prompt was declined, so a selection where
            // every device was declined ends silently.
            int numDevicesDuplicate = 0;
            ObservableCollection<Device> devices = new ObservableCollection<Device>();
            Device[] selectedDevices = lstDevices.SelectedItems.Cast<Device>().ToArray();
            foreach (Device device in selectedDevices)
            {
                if (device.COMConnected &&
                    !device.IsBusy &&
                    !device.IsRealtimeReading &&
                    !(device is MiWiDevice && !(device as MiWiDevice).IsMine))
                {
                    if (PromptPassword(device))
                    {
                        devices.Add(device);
                    }
                    else
                        numDevicesDuplicate++;
                }
            }

            if (devices.Count == 0)
            {
                // For example, three selected devices that are all declined give 3 == 3 and no
                // message. If one of the three was ineligible and two were declined, 2 != 3 and
                // the message is shown.
                if (numDevicesDuplicate != selectedDevices.Length)
                    MessageBox.Show(Properties.Resources.NoDevicesCanBeStartedInRealTimeOrNoneSelected,
                        Properties.Resources.CannotStartRealTime);
                return;
            }

            DisplayCalPopups(devices);

            RealtimeDialog realtimeDialog = new RealtimeDialog(DialogType.RealtimeStart, devices);
            realtimeDialog.Owner = this;
            realtimeDialog.ShowDialog();
            if (realtimeDialog.DialogResult.Value)
            {
                // The modal dialog can stay open while devices disconnect, so the list is filtered
                // to still-connected devices before starting.
                devices = new ObservableCollection<Device>(devices.Where(a => a.COMConnected));
                if (devices.Count == 0)
                {
                    MessageBox.Show(Properties.Resources.NoDevicesAvailableForRealTime, Properties.Resources.CannotStartRealTime);
                    return;
                }

                Device.ReadingRateInfo readingRate = realtimeDialog.SelectedInterval;
                DateTime startDate = realtimeDialog.StartDate;
                DateTime endDate = realtimeDialog.EndDate;

                // Whether the wireless start path runs is decided from the first device alone.
                bool isMiWi = (devices[0] is MiWiDevice);

                try
                {
                    // This must run before the task below, because it assigns each MiWi device's
                    // RealtimeRateInfo, which the task reads.
                    ProcessRealTimeDevices(devices, readingRate, endDate);

                    Task.Factory.StartNew(()=> 
                    {
                        if (isMiWi)
                        {
                            foreach (MiWiDevice miWiDevice in devices.Cast<MiWiDevice>())
                            {
                                // The loop stops at the first MiWi device lacking rate info, and
                                // no later devices in the list are started.
                                if (miWiDevice.RealtimeRateInfo == null)
                                    break;
                                miWiDevice.StartRealtimeConnected(miWiDevice.RealtimeRateInfo, startDate, endDate);
                                Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.StartedDeviceInRealTimeFormat, miWiDevice.SerialNumber, miWiDevice.ID, DateTime.Now));
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    AppendLogError(new MTError(Properties.Resources.UnableToStartRealTimeMode, ex, string.Empty, ex.Message));
                }
                // Wired devices are audited here, on the UI thread, only if they report realtime
                // reading. Wireless starts are audited inside the task.
                foreach (Device device in devices.Where(d => !(d is MiWiDevice) && d.IsRealtimeReading)) // those started, also before a failure
                    Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.StartedDeviceInRealTimeFormat, device.SerialNumber, device.ID, DateTime.Now));
            }
        }

        /// <summary>
        /// Create RealtimeDataSet and add to RealTime Alarm collection and create basic DataSet to display
        /// </summary>
        public void ProcessRealTimeDevices(IEnumerable<Device> devices, Device.ReadingRateInfo readingInterval, DateTime endDate)
        {
            // A null interval means each device keeps its own ReadingRate; a non-null one applies
            // to all of them.
            bool overrideReadingInterval = readingInterval != null;

            //Old realtime datasets should be removed and alarmed
            foreach (RealtimeDataset data in RealtimeAlarming.RealtimeDatasets.Where(a => devices.Any(b => Extensions.SerialIDsEqual(b, a.DeviceUsed))).ToArray())
            {
                // The array copy is taken first because RemoveRealtimeDataset changes the
                // collection being filtered.
                RemoveRealtimeDataset(data);
            }

            //Materialize wireless devices and initialize routines to create realtime dataset and alarming dataset
            IEnumerable<MiWiDevice> wirelessDevices = devices.OfType<MiWiDevice>();
            IEnumerable<Device> wiredDevices = devices.Where(a => !(a is MiWiDevice));
            if (wirelessDevices.Any())
            {
                foreach (MiWiDevice wireless in wirelessDevices)
                    wireless.RealtimeRateInfo = overrideReadingInterval ? readingInterval : wireless.ReadingRate;
                // Each call adds one batch list to wirelessBatchShowData, with every wireless
                // device paired with false.
                wirelessBatchShowData.Add(wirelessDevices.Select(a => new Pair<Device, bool>(a, false)).ToList());
                
            }
            if (wiredDevices.Any())
            {
                List<Dataset> datasets = new List<Dataset>();

                foreach (Device device in wiredDevices)
                {
                    //This device has not started realtime yet 
                    if (!RealtimeAlarming.RealtimeDatasets.Any(a => Extensions.SerialIDsEqual(a.DeviceUsed, device)))
                    {
                        // A dataset is created only for wired devices that still have no entry in
                        // RealtimeAlarming.RealtimeDatasets.
                        Device.ReadingRateInfo rate = (overrideReadingInterval) ? readingInterval : device.ReadingRate;
                        datasets.Add(CreateRealtimeDataset(device, rate, endDate));
                    }
                }

                // Datasets are created either way. The graph report is opened only when the
                // ShowDataOnRealTime setting is on, and it may receive an empty list.
                if (Properties.Settings.Default.ShowDataOnRealTime)
                {
                    CreateAndDisplayReportFromDatasets(ReportType.Graph, datasets);
                }
            }
        }

        /// <summary>
        /// Starts the selected device in batch mode with the selected settings
        /// </summary>
        private void BatchStart_Click(object sender, RoutedEventArgs e)
        {
            // Only the single SelectedItem is used; with nothing selected the method returns.
            Device device = lstDevices.SelectedItem as Device;
            if (device == null) return;

            StartDialog startDialog = new StartDialog(new Device[] { device }, true);
            startDialog.Owner = this;
            startDialog.ShowDialog();

            if (startDialog.DialogResult.Value)
            {
                // The batch log window receives the dialog's template device, its write settings
                // and the delay flag, and is shown modally.
                new BatchStartLogWindow(startDialog.DataContext as Device, startDialog.WriteSettings, startDialog.IsDelay)
                {
                    Owner = this
                }.ShowDialog();
            }
        }

        /// <summary>
        /// Stops the selected device
        /// </summary>
        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            // Stopping needs the same StartStopDevice permission as starting.
            if (!Security.Secure.CurrentUserHasPermission(Security.UserPermissions.StartStopDevice))
            {
                MessageBox.Show(Properties.SecurityRes.NoPermissionStop);
                return;
            }

            foreach (Device device in lstDevices.SelectedItems)
            {
                // Unowned MiWi devices are skipped without any message.
                if (device is MiWiDevice && !(device as MiWiDevice).IsMine)
                    continue;
                if (device.IsRealtimeReading)
                {
                    // Stopping realtime asks for the device password. A wired device's realtime
                    // dataset is also removed from the alarm collection, while MiWi devices have
                    // none to remove.
                    if (PromptPassword(device))
                    {
                        device.StopRealtime();
                        Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.ManuallyStoppedRealTimeForDeviceFormat, device.SerialNumber, device.ID));

                        if (!(device is MiWiDevice))
                        {
                            //Remove from alarm collection
                            RealtimeDataset dataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(a => Extensions.SerialIDsEqual(device, a.DeviceUsed));
                            if (dataset != null)
                            {
                                RemoveRealtimeDataset(dataset);
                            }
                        }

                    }
                }
                else
                {
                    // A logging stop needs no password and applies only to idle devices that are
                    // running or armed. Each stop counts toward busyThreads.
                    if (!device.IsBusy)
                    {
                        if (device.IsRunning || device.IsArmed)
                        {
                            device.StopAsync();
                            Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.InitializedStopForDeviceFormat, device.SerialNumber, device.ID));
                            busyThreads++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Downloads data from the connected logging devices
        /// </summary>
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            if (!Security.Secure.CurrentUserHasPermission(Security.UserPermissions.DownloadData))
            {
                MessageBox.Show(Properties.SecurityRes.NoPermissionDownload);
                return;
            }

            // The work runs on a BackgroundWorker. Each access to the busy indicator or the device
            // list goes through Dispatcher.Invoke, which blocks until the UI thread has run it.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, args) =>
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        BusyIndicator.ShowBusyIndicator();
                    }));

                Device[] selectedDevices = new Device[]{};

                this.Dispatcher.Invoke(new Action(()=>
                {
                    selectedDevices = lstDevices.SelectedItems.Cast<Device>().ToArray();
                }));

                // A true result cancels the outer worker, and the completion handler then logs
                // DeviceNoStopped and hides the busy indicator.
                if (ShowCancelFlaggedWarning(selectedDevices))
                {
                    args.Cancel = true;
                    return;
                }

                foreach (Device device in selectedDevices)
                {
                    if ((device is MiWiDevice) && !(device as MiWiDevice).IsMine)
                    {
                        continue;
                    }

                    if (device.IsBusy || device.IsRealtimeReading || device.COMConnected == false)
                        continue;

                    if (device.IsRunning)
                    {
                        this.AppendLogError(new MTErrorDevice(device, Properties.Resources.CannotDownloadDeviceAlreadyRunning));
                        continue;
                    }
                }

                List<Dataset> downloadedDatasets = new List<Dataset>();
                Mutex mutex = new Mutex();
                // The count includes devices the launch loop skips. The polling loop counts any
                // device whose worker is not busy, so skipped devices are taken as finished once
                // seen.
                int totalDevicesCount = selectedDevices.Count();

                Exception threadException = null;
                int devicesFinished = 0;
                HashSet<Device> finishedDevices = new HashSet<Device>();

                for(int i = 0; i < totalDevicesCount; i++)
                {
                    Device device = selectedDevices[i];

                    if (device is MiWiDevice && !(device as MiWiDevice).IsMine)
                    {
                        continue;
                    }

                    if (device.IsBusy || device.IsRealtimeReading || device.COMConnected == false)
                        continue;

                    if (device.IsRunning)
                    {
                        this.AppendLogError(new MTErrorDevice(device, Properties.Resources.CannotDownloadDeviceAlreadyRunning));
                        continue;
                    }

                    UsageStatistics.StatisticsManager.UsageStats.AppendDownloadStatistics(device);
                    Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.InitializedDownloadFormat, device.SerialNumber, device.ID));

                    // Each eligible device downloads on its own worker in parallel, after its
                    // statistics and audit entries are written.
                    device.DownloadDataBackgroundWorker.DoWork += new DoWorkEventHandler(device.DownloadDataBackgroundWorker.DownloadWirelessDeviceInBackground);
                    device.DownloadDataBackgroundWorker.RunWorkerAsync();
                }
            
                // Polls without sleeping until each selected device has been counted once or a
                // worker has reported an error. Each pass picks the first uncounted device whose
                // worker is idle.
                while(devicesFinished < totalDevicesCount)
                {
                    //isBusy checks for both the backgroundworker being busy or it being cancelled.
                    Device doneDevice = selectedDevices.FirstOrDefault(d => !finishedDevices.Contains(d) && !d.DownloadDataBackgroundWorker.IsBusy);
                    if(doneDevice != null)
                    {
                        finishedDevices.Add(doneDevice);
                        BackgroundWorkerResult finishedCallback = doneDevice.DownloadDataBackgroundWorker.GetResult;
                        // The first error is kept, the still-busy workers of eligible devices are
                        // asked to cancel, and polling ends without collecting further results.
                        if(finishedCallback.Error != null)
                        {
                            threadException = finishedCallback.Error;
                           //Stop the other download threads/backgroundworkers
                           mutex.WaitOne();
                           foreach(Device device in selectedDevices)
                           {
                               if (device is MiWiDevice && !(device as MiWiDevice).IsMine)
                               {
                                   continue;
                               }

                               if (device.IsBusy || device.IsRealtimeReading || device.COMConnected == false)
                                   continue;
                               if (device.DownloadDataBackgroundWorker.IsBusy)
                                   device.DownloadDataBackgroundWorker.CancelAsync();
                           }
                           break;
                        }
                       
                        // Only Dataset results are kept; any other result still counts the device
                        // as finished.
                        if(finishedCallback.Result is Dataset)
                        {
                            Dataset dataset = finishedCallback.Result as Dataset;
                            downloadedDatasets.Add(dataset);
                        }
                        devicesFinished++;
                    }
                }
                
                // A download error is returned as the worker's Result rather than thrown, so the
                // completion handler finds it in the Result branch instead of args.Error.
                if(threadException != null)
                {
                    args.Result = threadException;
                    return;
                }

                args.Result = downloadedDatasets;
            };
            worker.RunWorkerCompleted += (s, args) =>
            {
                // args.Error holds exceptions thrown out of the DoWork body itself, such as from
                // the Dispatcher calls.
                if (args.Error != null)
                {
                    AppendLogError(new MTError(Properties.Resources.UnableToDownloadFromDevices, args.Error, string.Empty, args.Error.Message));
                    BusyIndicator.HideBusyIndicator();
                }
                else if (args.Cancelled)
                {
                    AppendLogError(new MTError(String.Empty, Properties.Resources.DeviceNoStopped));
                    BusyIndicator.HideBusyIndicator();
                }
                else
                {
                    // A dataset list is passed to DisplayDatasets. An exception result is logged,
                    // and in that case the busy indicator is hidden here.
                    if(args.Result is List<Dataset>)
                    {
                        DisplayDatasets(args.Result as List<Dataset>);
                    }
                    else
                    {
                        Exception downloadException = args.Result as Exception;
                        if (downloadException != null)
                        {
                            AppendLogError(new MTError(Properties.Resources.UnableToDownloadFromDevices, downloadException, string.Empty, downloadException.Message));
                        }
                        BusyIndicator.HideBusyIndicator();
                    }
                }
            };
            worker.RunWorkerAsync();
        }

        #endregion Devices Menu

		#endregion Methods
	}
}
