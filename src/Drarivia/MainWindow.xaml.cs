/*
 * Tracks the loggers shown in the main window's device list, attaches handlers to their events and
 * reacts when they start, stop, reset, refresh, download, fail or report realtime readings. The
 * attach and property-change callbacks run on the window's dispatcher under addRemoveLock before
 * they change Devices or _offlineTimeoutDictionary. Realtime batches go into
 * realtimeReadingsQueue. AddRealtimeReadingsToDataset filters them against the dataset's last
 * timestamp, then stores and graphs them, and queues them on cloudReadingsUploadQueue for
 * cloud-claimed loggers. ProcessCloudReadings drains that queue on a one-shot timer that it
 * re-arms on every pass, and UploadReadingsToCloud retries or requeues a batch. The start, stop,
 * reset, refresh and download completion handlers each decrement busyThreads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Printing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LORRIRIA.Auth;
using VelleNix;
using Microsoft.VisualBasic;
using MTControls;
using LORRIRIA.Cloud;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;
using MT.Cloud.Common;
using MTCommon.Extensions;
using Microsoft.CSharp.RuntimeBinder;

/// <summary>
///     Interaction logic for MainWindow.xaml
/// </summary>
namespace LORRIRIA
{
    public partial class MainWindow : RibbonWindow
    {
        #region Constructor/Subscribe/Unsubscribe Events

        /// <summary>
        /// Runs when a logger attaches. All the work happens synchronously on the window's
        /// dispatcher under addRemoveLock, so the list and the offline timeout dictionary change
        /// together. A MiWiDevice replaces any equal entry and leaves the timeout dictionary. Any
        /// other device gets fastTimeout, and a MiWiDeviceOffline also displaces an equal entry and
        /// any other timeout key with its serial. The device is then refreshed or added, and only
        /// non-MiWiDevice attachments go on to the cloud and interrupted-realtime checks.
        /// </summary>
        private void Device_LoggerAttached(VelleNix.Device device)
        {
            Dispatcher.Invoke((Action)(() =>
            {
                lock (addRemoveLock)
                {
                    StatisticsManager.UsageStats.AppendConnectionStatistics(device);
                    // Stays null for every device that is not a MiWiDevice, and that null gates
                    // the cloud and realtime-restart block further down.
                    MiWiDevice _refreshedDevice = device as MiWiDevice;
                    if (_refreshedDevice != null)
                    {
                        // Dropping and unsubscribing the equal entry means the Contains check
                        // below fails, so this new instance is added and subscribed fresh and the
                        // old object no longer calls into the window.
                        if (Devices.Contains(device))
                        {
                            Devices.Remove(device);
                            UnsubscribeDeviceEvents(device);
                        }

                        //we've refreshed the device so if it was in our offline dict remove it
                        if (_offlineTimeoutDictionary.ContainsKey(_refreshedDevice))
                        {
                            _offlineTimeoutDictionary.Remove(_refreshedDevice);
                        }
                    }
                    else
                    {
                        // Every attachment that is not a MiWiDevice takes the window's current
                        // fastTimeout setting.
                        device.FastTimeoutCheck = fastTimeout;
                        var offlineDevice = device as MiWiDeviceOffline;
                        if (offlineDevice != null)
                        {
                            //some miwi devices don't return device information when connect and refresh
                            //so after a connect, check if there was a known wireless device with that serial
                            //and remove it from the list because we want the one that knows it's offline
                            DebugOut.WriteLine(DebugLevel.Verbose, "Adding MiWi offline {0} hash: {1}", offlineDevice.SerialNumber, offlineDevice.GetHashCode());
                            // Contains and Remove go by the device's equality. An equal entry
                            // already in the list is dropped and unsubscribed, so the offline
                            // instance is the one added below.
                            if (Devices.Contains(offlineDevice))
                            {
                                DebugOut.WriteLine(DebugLevel.Verbose, "Removing MiWi online dupe {0} hash: {1}", offlineDevice.SerialNumber, offlineDevice.GetHashCode());
                                Devices.Remove(offlineDevice);
                                UnsubscribeDeviceEvents(offlineDevice);
                            }
                            //THANKS DOTNET! YOU MAKE THIS SO HARD TO DO!
                            //ALLOW ME TO POLL DICTIONARIES FOR VALUES/KEYS!

                            //we've discovered this device in a connect so check the timeout dictionary to see if the online device is there
                            MiWiDevice dupe = _offlineTimeoutDictionary.Keys.FirstOrDefault(x => !ReferenceEquals(x, offlineDevice) && x.SerialNumber == offlineDevice.SerialNumber);
                            // A key with the same serial but a different object is the stale
                            // instance. Its timeout entry goes, along with every realtime dataset
                            // bound by reference to that exact object.
                            if (dupe != null)
                            {
                                DebugOut.WriteLine(DebugLevel.Verbose, "MiWi offline dupe {0} hash: {1}", offlineDevice.SerialNumber, offlineDevice.GetHashCode());
                                _offlineTimeoutDictionary.Remove(dupe);
                                // ToArray copies the matches first, so RemoveRealtimeDataset can
                                // change RealtimeDatasets without breaking this loop.
                                foreach (var realtimeDataset in RealtimeAlarming.RealtimeDatasets.Where(x => ReferenceEquals(x.Device, dupe)).ToArray())
                                {
                                    RemoveRealtimeDataset(realtimeDataset);
                                }
                            }
                        }
                    }
                    // Both MiWi paths above already removed any equal entry, so this refresh
                    // branch only runs for other device kinds that are still in the list.
                    if (Devices.Contains(device))
                    {
                        DebugOut.WriteLine(DebugLevel.Verbose, "Device {0} hash: {1} is already in the list", device.SerialNumber, device.GetHashCode());
                        try
                        {
                            device.Refresh();
                        }
                        catch (Exception ex)
                        {
                            // A failed refresh logs the error and returns from the dispatcher
                            // callback, which releases the lock and skips the cloud and realtime
                            // checks below.
                            AppendLogError(new MTDeviceError(device, string.Format(Properties.Resources.ErrorRefreshingFormat, ex.Message)));
                            return;
                        }
                    }
                    else
                    {
                        Devices.Add(device);
                        SubscribeDeviceEvents(device);
                    }
                    // Only devices that did not take the refreshed-MiWiDevice path reach the cloud
                    // and realtime restart checks.
                    if (_refreshedDevice == null)
                    {
                        if (device.IsCloudEnabled())
                        {
                            // CheckCloudStatus runs on a pool task, so the dispatcher thread that
                            // holds addRemoveLock does not wait for it.
                            Task.Factory.StartNew(() => CheckCloudStatus(device));
                        }
                        //check to see if we've attached to a device that was running offline realtime
                        RealtimeDataset ds = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(x => ReferenceEquals(x.Device, device));
                        // The dataset matches by reference to this device object. It is restarted
                        // when there is no scheduled end or the end is still ahead. For example,
                        // with an end of 10:00 UTC, attaching at 09:30 schedules a restart, while
                        // attaching at 10:05 removes the dataset.
                        if (ds != null)
                        {
                            //check to see if the time is after the ScheduledEndTime
                            //if it is less than the Device's StopTime it will be restarted it to collect the remaining readings
                            if (ds.ScheduledEndTime == DateTimeExtensions.MinValueUTC || ds.ScheduledEndTime.ToUniversalTime() > DateTime.UtcNow)
                            {
                                // The timer is created disabled and declared before assignment so
                                // the callback can capture the variable itself. Each tick
                                // synchronously asks the dispatcher to run TryRestartRealtime for
                                // this dataset. A true result stops and disposes the timer. The
                                // callback itself does not re-arm the timer when the restart is
                                // not finished.
                                Timer timer = null;
                                timer = new Timer(_ =>
                                {

                                    // The flag is written inside the synchronous
                                    // Dispatcher.Invoke, so it already holds the restart result
                                    // when it is tested below.
                                    bool isFinished = false;
                                    //queue restart
                                    Dispatcher.Invoke((Action)(() =>
                                    {
                                        // A tick that reaches the dispatcher after another tick
                                        // has disposed the timer and set the variable to null does
                                        // nothing.
                                        if (timer != null)
                                        {
                                            isFinished = TryRestartRealtime(timer, _ds => Object.ReferenceEquals(_ds, ds));
                                        }
                                    }), DispatcherPriority.Normal);

                                    if (isFinished)
                                    {
                                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                                        timer.Dispose();
                                        timer = null;
                                    }

                                }, null, Timeout.Infinite, Timeout.Infinite);
                                // The timer is added to restartRealtimeList before the first
                                // Change, so the list holds a reference to it before it can fire,
                                // one second later.
                                restartRealtimeList.Add(timer);
                                timer.Change(1000, Timeout.Infinite);
                            }
                            else
                            {
                                //otherwise the logger has stopped since it was disconnected
                                RemoveRealtimeDataset(ds);
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        ///     Subscribe to the device events
        /// </summary>
        /// <param name="device"></param>
        private void SubscribeDeviceEvents(VelleNix.Device device)
        {
            // Every handler attached here has a matching removal in UnsubscribeDeviceEvents. The
            // two lists must change together, or a device dropped from Devices keeps calling into
            // the window or gets duplicate handlers after a reattach.
            device.StartCompleted += device_StartCompleted;
            device.StopCompleted += device_StopCompleted;
            device.ResetCompleted += device_ResetCompleted;
            device.StatusChanged += device_StatusChanged;
            device.IsBusyChanged += device_IsBusyChanged;
            device.ProgressChanged += device_ProgressChanged;
            device.RealtimeReadingRetrieved += Device_RealtimeReadingRetrieved;
            device.ErrorThrown += device_ErrorThrown;
            device.DownloadCompleted += device_DownloadCompleted;
            device.RefreshCompleted += device_RefreshCompleted;
            device.FirmwareUpdateCompleted += device_FirmwareUpdateCompleted;
            // The alarm and property-change events are only hooked for objects that cast to
            // MiWiDevice.
            MiWiDevice mi = device as MiWiDevice;
            if (mi != null)
            {
                mi.AlarmEventTriggered += d_AlarmEventTriggered;
                mi.PropertyChanged += d_PropertyChanged;
            }
        }

        /// <summary>
        ///     Unsubscribe to the device events
        /// </summary>
        /// <param name="device"></param>
        private void UnsubscribeDeviceEvents(VelleNix.Device device)
        {
            // Mirrors SubscribeDeviceEvents handler for handler. The attach handler calls it
            // before it drops a device from Devices.
            device.StartCompleted -= device_StartCompleted;
            device.StopCompleted -= device_StopCompleted;
            device.ResetCompleted -= device_ResetCompleted;
            device.StatusChanged -= device_StatusChanged;
            device.IsBusyChanged -= device_IsBusyChanged;
            device.ProgressChanged -= device_ProgressChanged;
            device.RealtimeReadingRetrieved -= Device_RealtimeReadingRetrieved;
            device.ErrorThrown -= device_ErrorThrown;
            device.DownloadCompleted -= device_DownloadCompleted;
            device.RefreshCompleted -= device_RefreshCompleted;
            device.FirmwareUpdateCompleted -= device_FirmwareUpdateCompleted;
            MiWiDevice mi = device as MiWiDevice;
            if (mi != null)
            {
                mi.AlarmEventTriggered -= d_AlarmEventTriggered;
                mi.PropertyChanged -= d_PropertyChanged;
            }
        }

        /// <summary>
        ///     Device changed so update the list and check to see if the form is busy
        /// </summary>
        private void d_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Senders that are not a VelleNix.Device are ignored.
            VelleNix.Device device = sender as VelleNix.Device;
            if (device == null)
            {
                return;
            }
            // Cloud state is read once, on the raising thread, before any dispatching.
            var isCloudEnabled = device.IsCloudEnabled();
            // The name is compared with the one resolved from the Login member expression, so the
            // check follows that member. A null property name skips this branch.
            if (e.PropertyName != null && e.PropertyName.Equals(ReflectionInfo<MiWiDevice>.GetPropertyOrFieldName(x => x.Login)))
            {
                Dispatcher.Invoke((Action)(() =>
                {
                    lock (addRemoveLock)
                    {
                        // Only a device still in Devices is forced. The check runs under
                        // addRemoveLock, so a device the attach handler removed in the meantime is
                        // skipped.
                        if (Devices.Contains(device))
                        {
                            DebugOut.WriteLine(DebugLevel.Debug, "{0} looks like we've confirmed login.  Force status.", device.SerialNumber);
                            device.ForceStatus(true);
                        }
                    }
                }));
            }
            else if (isCloudEnabled)
            {
                // Any other property change on a cloud-enabled device rechecks cloud status in the
                // background. A Login change does not.
                Task.Factory.StartNew(() => CheckCloudStatus(device));
            }

            // BeginInvoke queues the work without waiting, unlike the Invoke above.
            // InvalidateRequerySuggested makes WPF commands re-evaluate CanExecute after the
            // change.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                Device_PropertyChanged(sender, e); // the list and a released logger's real time follow the change, on the window's thread
                CommandManager.InvalidateRequerySuggested();
            }));
        }

        /// <summary>
        ///     Device changed so update the list and check to see if the form is busy
        /// </summary>
        private void d_AlarmEventTriggered(object sender, WirelessAlarmEventArgs e)
        {
            // Only triggered alarms are handled. The flags are tested in the order battery,
            // internal, then radio or range, so an event with both Battery and Radio set gets the
            // low-battery text. The radio branch casts the sender to MiWiDevice for its
            // DisplayName.
            if (e.Triggered)
            {
                Task.Factory.StartNew(() =>
                {
                    string msg = string.Empty;
                    string title = string.Empty;
                    if (e.Events.HasFlag(WirelessAlarm.AlarmEvents.Battery))
                    {
                        msg = String.Format(Properties.Resources.LowBatteryAlarmFormat, sender);
                        title = Properties.Resources.LowBatteryAlarm;
                    }
                    else if (e.Events.HasFlag(WirelessAlarm.AlarmEvents.Internal))
                    {
                        msg = string.Format(Properties.Resources.InternalLimitAudioAlarmFormat, sender);
                        title = Properties.Resources.InternalSensorLimitAlarm;
                    }
                    else if (e.Events.HasFlag(WirelessAlarm.AlarmEvents.Radio) || e.Events.HasFlag(WirelessAlarm.AlarmEvents.Range))
                    {
                        msg = string.Format("{0} is offline.", ((MiWiDevice) sender).DisplayName);
                        title = "Offline Device Alarm";
                    }
                });
            }
        }
        #endregion

        #region AddOrRemoveOfflineDevice
        
        /// <summary>
        ///     The check remove from delay start queue.  Call whenever a logger is being removed
        ///     from the list so it won't be attempted to be started later
        /// </summary>
        /// <param name="device">
        ///     The device.
        /// </param>
        private void CheckRemoveFromDelayStartQueue(VelleNix.Device device)
        {
            // Scans delayStartTimers from the end while holding delayLock, and stops at the first
            // entry whose device equals the one given.
            lock (delayLock)
            {
                Tuple<VelleNix.Device, Timer> tuple = null;
                Timer timer = null;
                if (delayStartTimers.Count > 0)
                {
                    for (int i = delayStartTimers.Count - 1; i > -1; i--)
                    {
                        if (delayStartTimers.Count - 1 >= i)
                        {
                            tuple = delayStartTimers[i];
                            if (tuple.Item1.Equals(device))
                            {
                                //Found it, remove it and get the timer
                                timer = tuple.Item2;
                                delayStartTimers.Remove(tuple);
                                break;
                            }
                        }
                    }
                }
                // The timer is stopped and disposed after its entry leaves the list, so its
                // StartRefreshCallback is not scheduled for a device being removed.
                if (timer != null)
                {
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                    timer.Dispose();
                    timer = null;
                }
            }
        }
        #endregion

        #region Device Events

        private void device_StatusChanged(VelleNix.Device sender, VelleNix.Helpers.StatusChangedEventArgs e)
        {
            // A status change only makes WPF re-query command availability. Invoke waits until the
            // UI thread has done it.
            Dispatcher.Invoke((Action)(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            }));
        }

        private void device_IsBusyChanged(object sender, EventArgs e)
        {
            Dispatcher.Invoke((Action)(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            }));
        }

        private void device_ProgressChanged(VelleNix.Device sender, ProgressChangedEventArgs e)
        {
            // Progress redraws the whole device list so bound progress values update.
            lstDevices.Dispatcher.Invoke(new Action(() => lstDevices.Items.Refresh()));
        }

        private void device_ErrorThrown(VelleNix.Device sender, Exception exception)
        {
            AppendLogError(new MTDeviceError(sender, exception.Message));
            // An error from the device also ends any realtime dataset bound to that exact object.
            RealtimeDataset ds = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(x => ReferenceEquals(x.Device, sender));
            if (ds != null)
            {
                RemoveRealtimeDataset(ds);
            }
        }

        private void Device_RealtimeReadingRetrieved(object sender, VelleNix.Helpers.RealTimeReadingsRetrievedEventArgs e)
        {
            // A null batch is dropped before the device reaches
            // RealtimeAlarming.RemoveNoReadingsIgnoreDevice.
            if (e.Readings == null)
                return;
            VelleNix.Device device = sender as VelleNix.Device;
            RealtimeAlarming.RemoveNoReadingsIgnoreDevice(device);
            // Batches are queued as (device, readings) pairs rather than written to a dataset on
            // the device's event thread.
            realtimeReadingsQueue.Add(new Tuple<VelleNix.Device, IList<VelleNix.Device.ReadingValue>>(device, e.Readings));
        }
        #endregion

        /// <summary>
        /// Keeps only readings whose UTC time is strictly after the dataset's last reading. With a
        /// last reading at 12:00:00 and a batch of 11:59:50, 12:00:00 and 12:00:10, only 12:00:10
        /// is accepted. An empty dataset accepts the whole batch. The accepted readings feed
        /// statistics and alarms, are added to the dataset, imported into the database, graphed and
        /// possibly queued for the cloud.
        /// </summary>
        private void AddRealtimeReadingsToDataset(Dataset dataset, IList<VelleNix.Device.ReadingValue> readings)
        {
            IList<VelleNix.Device.ReadingValue> acceptedReadings;
            // Treats the dataset's last element as its newest reading when it sets the cutoff.
            var lastReadingInDataset = dataset.Readings.LastOrDefault();
            if (lastReadingInDataset != null)
            {
                DateTime lastReadingTimestampUtc = lastReadingInDataset.TimeStamp.ToUniversalTime();
                acceptedReadings = readings.Where(r => r.TimeStamp.ToUniversalTime() > lastReadingTimestampUtc).ToList();
            }
            else
            {
                acceptedReadings = readings;
            }
            if (!acceptedReadings.Any())
            {
                return;
            }
            //Update realtime statistics.
            StatisticsManager.UsageStats.AppendRealTimeReadingStatistics(dataset.Device, acceptedReadings);
            //Update the realtime alarming.
            RealtimeAlarming.UpdateReadingAlarms(dataset, acceptedReadings);
            // Invoke waits, so the readings are in the dataset before the database import below.
            // Graphing is then queued without waiting.
            Dispatcher.Invoke((Action)(() =>
            {
                dataset.AddReadingRange(acceptedReadings.ToArray());
            }));
            MTDB.ImportRealTimeReadings(acceptedReadings, dataset);
            Dispatcher.BeginInvoke((Action) (()=> dataset.GraphDataset(acceptedReadings)));
            
            // Readings go to the cloud only when the label offers a cloud service, cloud is
            // enabled in preferences and the logger's serial is claimed by the signed-in account.
            if (PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService
                && Preferences.CloudConfiguration.IsEnabled
                && CloudManager.Manager.LoggersClaimedByMyAccount.Contains(dataset.Device.SerialNumber))
            {
                // ToArray snapshots the readings. When the dataset was empty, acceptedReadings is
                // the caller's own list, and the queued batch should not change with it.
                var data = acceptedReadings.ToArray();
                //Add readings to upload queue, thread will take care of uploading
                cloudReadingsUploadQueue.Enqueue(new Tuple<VelleNix.Device, IEnumerable<VelleNix.Device.ReadingValue>>(dataset.Device, data));        
            }
        }

        /// <summary>
        /// Timer callback for the cloud upload queue. When not logged in, it re-arms itself for one
        /// second and leaves the queue untouched. Otherwise it uploads batches one at a time until
        /// the queue is empty, then re-arms. Re-arming only at the end keeps passes from
        /// overlapping. A batch that UploadReadingsToCloud requeues during the drain is picked up
        /// again by the same loop, paced by the sleeps inside that method.
        /// </summary>
        private void ProcessCloudReadings(object a)
        {
            if (!CloudManager.Manager.IsLoggedIn)
            {
                cloudReadingsUploadTimer.Change(1000, Timeout.Infinite);
                return;
            }

            Tuple<VelleNix.Device, IEnumerable<VelleNix.Device.ReadingValue>> tuple = null;

            while(cloudReadingsUploadQueue.TryDequeue(out tuple) && tuple != null)
            {
                var device = tuple.Item1;
                // The batch is materialised to an array before it is handed to the upload.
                var data = tuple.Item2.ToArray();
                try
                {
                    UploadReadingsToCloud(device, data);
                }
                catch (Exception ex)
                {
                    // The exception is logged and this loop does not put the batch back.
                    AppendLogError(new MTError(string.Format(CloudRes.UnableToUploadReadingsFormat, device.ToDisplayString()), ex, innerMessage: ex.GetInnerMessage()));
                    //Don't requeue....UploadReadingsToCloud will handle this
                }
            }
            cloudReadingsUploadTimer.Change(1000, Timeout.Infinite);
        }

        /// <summary>
        /// Makes up to five upload attempts. result starts as Sucessful, so the first pass skips
        /// the switch and carries no retry label. Each pass first checks the login, then reacts to
        /// the previous pass's failure code, then uploads. Five failed attempts, or a series that
        /// cannot be started, log an error and stop retrying. The batch is then requeued only when
        /// UnlimitedUploadRetries is set.
        /// </summary>
        private void UploadReadingsToCloud(VelleNix.Device device, VelleNix.Device.ReadingValue[] readings)
        {
            // Returning on an empty batch is what lets readings.First() below run without a check.
            if (!readings.ArrayAny()) //ensure that we actually have readings to upload
            {
                return;
            }
            
            //everything right up until adding readings should be validated before we invoke this or retried here
            bool keepTrying = true;
            int maxRetries = 5;
            int retryCounter = 0;
            CloudResult result = CloudResult.Sucessful;
            do
            {
                //Break if not logged in
                if (!CloudManager.Manager.IsLoggedIn)
                {
                    // Requeues and waits one second when the account is valid, enabled and holds
                    // authentication data, or when the connection failed. Any other logged-out
                    // state drops the batch.
                    if ((CloudManager.Manager.AccountState == UserAuth.ValidationResults.Valid && Preferences.CloudConfiguration.IsEnabled && !string.IsNullOrWhiteSpace(CloudManager.Manager.AuthenticationData)) || (!CloudManager.Manager.IsConnected && (CloudManager.Manager.AccountState == UserAuth.ValidationResults.ConnectionFailure)))
                    {
                        DebugOut.WriteLine(DebugLevel.Verbose, "Not currently logged into the cloud. Adding {0} to the queue.  CloudState: {1}, ValidationResult: {2}", device.SerialNumber, CloudManager.Manager.ConnectionState, CloudManager.Manager.AccountState);
                        cloudReadingsUploadQueue.Enqueue(new Tuple<VelleNix.Device, IEnumerable<VelleNix.Device.ReadingValue>>(device, readings));
                        Thread.Sleep(1000);
                        return;
                    }
                    else
                    {
                        DebugOut.WriteLine(DebugLevel.Verbose, "Not currently logged into the cloud. Unable to retry.  CloudState: {1}, ValidationResult: {2}", device.SerialNumber, CloudManager.Manager.ConnectionState, CloudManager.Manager.AccountState);
                        return;
                    }
                }
                // Acts on the failure code from the previous pass.
                switch (result)
                {
                    case CloudResult.AccessDenied:
                    case CloudResult.LoggerNotFound:
                        // A logger that is no longer cloud enabled gives up on AccessDenied or
                        // LoggerNotFound without logging an error or requeueing. A cloud-enabled
                        // one simply retries.
                        if (!device.IsCloudEnabled())
                        {
                            DebugOut.WriteLine(DebugLevel.Verbose, "{0} Logger is not found/authorized but is no longer cloud enabled. Response: {1}", device.SerialNumber, result.ToString());
                            return; ;
                        }
                        break;
                    case CloudResult.SeriesClosed:
                        DebugOut.WriteLine(DebugLevel.Verbose, "{0} Series is closed. Attempting to start...", device.SerialNumber);
                        var operation = CloudManager.Manager.StartLoggerSeries(device);
                        // If the series cannot be started, the error is logged here and retrying
                        // stops, which leads to the requeue check at the end.
                        if (!HandleGenericCloudResult(operation, true))
                        {
                            DebugOut.WriteLine(DebugLevel.Verbose, "{0} Unable to start series. {1}", device.SerialNumber, operation);
                            AppendLogError(new MTError(string.Format(CloudRes.UnableToUploadReadingsFormat, device.ToDisplayString()).AddCloudResultCode(operation)));
                            keepTrying = false;
                        }
                        else
                        {
                            DebugOut.WriteLine(DebugLevel.Verbose, "{0} Series started.", device.SerialNumber);
                            // A started series resets the result and the counter, which gives the
                            // batch five fresh attempts.
                            result = CloudResult.Sucessful;
                            retryCounter = 0;
                        }
                        break;
                }
                if (!keepTrying)
                    break;
                var action = string.Format("{0} - Uploading {1} readings starting at {2}", device.SerialNumber, readings.Length, readings.First().TimeStamp);
                if (!result.IsSuccess())
                {
                    // The label is one-based. After two failures, retryCounter is 2 and the line
                    // reads "Retry 3 of 5".
                    action += string.Format(" - Retry {0} of {1}", retryCounter + 1, maxRetries);
                }
                DebugOut.WriteLine(DebugLevel.Verbose, action);
                result = CloudManager.Manager.AddLoggerReadings(device, readings);
                if (result.IsSuccess())
                {
                    DebugOut.WriteLine(DebugLevel.Verbose, "{0} Attempted to upload {1} {2} realtime readings to the cloud", device.SerialNumber, readings.Length, readings.First().TimeStamp);
                }
                else
                {
                    // A failed attempt waits one second, and its result code drives the switch on
                    // the next pass.
                    HandleGenericCloudResult(result, false);
                    Thread.Sleep(1000);
                }

                if (result.IsSuccess())
                {
                    break;
                }
                retryCounter++;
            } while (retryCounter < maxRetries);
            // Reaching the limit means all five attempts failed. Setting keepTrying false hands
            // the batch to the requeue check below.
            if (retryCounter >= maxRetries)
            {
                DebugOut.WriteLine(DebugLevel.Verbose, "{0} Failed to upload {1} {2} realtime readings to the cloud. Result: {3}", device.SerialNumber, readings.Length, readings.First().TimeStamp, result);
                AppendLogError(new MTError(string.Format(CloudRes.UnableToUploadReadingsFormat, device.ToDisplayString()).AddCloudResultCode(result)));
                keepTrying = false;
            }
            // The five-second sleep after a requeue paces ProcessCloudReadings' drain loop, which
            // would otherwise pick the same batch up again at once.
            if (!keepTrying && Preferences.CloudConfiguration.UnlimitedUploadRetries)
            {
                //there was a connection error or we've tried enough times so requeue it again
                cloudReadingsUploadQueue.Enqueue(new Tuple<VelleNix.Device, IEnumerable<VelleNix.Device.ReadingValue>>(device, readings));
                //since we're in an infinite loop where there are no readings and no server we'd spin with no chance to rest between
                //our dequeues so sleep here (lets us gather some readings so we don't try to upload too much)
                Thread.Sleep(5000);
            }
        }
        /// <summary>
        /// A failed download marks the logger's download complete and logs the error. A successful
        /// one is imported with an automatic report. busyThreads is decremented either way.
        /// </summary>
        private void device_DownloadCompleted(VelleNix.Device sender, VelleNix.Helpers.DownloadCompletedEventArgs e)
        {
            if (e.Error != null) //not cancelled and we have an error so try to report it
            {
                MarkDownloadComplete(sender);
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorDownloadingDataset, e.Error.Message)));
            }
            else
            {
                ProcessDownload(e.Result, true);
            }
            busyThreads--;
        }

        /// <summary>
        /// Public entry for datasets that did not come from a device download. It queues them
        /// without an automatic report and writes no audit entry.
        /// </summary>
        public void ProcessDownload(Dataset dataset)
        {
            StatisticsManager.UsageStats.AppendDownloadStatistics(dataset);
            datasetImportQueue.Add(new Tuple<Dataset, bool>(dataset, false));
        }

        private void ProcessDownload(Dataset set, bool autoCreateReport)
        {
            StatisticsManager.UsageStats.AppendDownloadStatistics(set);
            datasetImportQueue.Add(new Tuple<Dataset, bool>(set, autoCreateReport));
            // Only the device-download path writes the audit trail entry.
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DownloadedDataFromDeviceFormat, set.Device.SerialNumber, set.Device.ID));
        }

        /// <summary>
        /// After a successful start, a logger that is not a MiWiDevice and is either not running or
        /// has no data gets a one-shot refresh scheduled through StartRefreshCallback. The timer
        /// sits in delayStartTimers, so CheckRemoveFromDelayStartQueue can cancel it.
        /// </summary>
        private void device_StartCompleted(VelleNix.Device sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorStartingFormat, e.Error.Message)));
            }
            else
            {
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.StartedDeviceFormat, sender.SerialNumber, sender.ID));
                if (!(sender is MiWiDevice))
                {
                    // Waits four seconds after the start date before reading the logger, so it has
                    // the starting dataset information first.
                    if (!sender.IsRunning || !sender.HasData)
                    {
                        //SE-122 - always wait 4 seconds before reading the logger to let it
                        //get the starting dataset information before reading.
                        double dueTimeMilliseconds =
                            (sender.StartDate.ToUniversalTime().AddSeconds(4) - DateTime.UtcNow).TotalMilliseconds;
                        // The int cast truncates and the minimum keeps the delay positive. With a
                        // start at 10:00:00 UTC and the current time 10:00:01, the refresh fires
                        // in 3000 ms. A start an hour ago gives a negative value and fires in 1
                        // ms.
                        dueTimeMilliseconds = Math.Max(1, (int)dueTimeMilliseconds); //1 millisecond minimum
                        delayStartTimers.Add(new Tuple<VelleNix.Device, Timer>(sender, new Timer(StartRefreshCallback, sender, (int)dueTimeMilliseconds, Timeout.Infinite)));
                    }
                }
            }
            busyThreads--;
        }

        private void device_StopCompleted(VelleNix.Device sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorStoppingFormat, e.Error.Message)));
            }
            else
            {
                StatisticsManager.UsageStats.AppendStopStatistics(sender);
                // Runs synchronously on the window's thread because it shows a message box and may
                // start a download.
                Dispatcher.Invoke((Action)(() =>
                {
                    // Only wireless loggers that were running get a maintenance log entry and the
                    // offer to download.
                    if (sender is MiWiDevice && sender.PreviousStatus == VelleNix.Device.DeviceStatus.Running)
                    {
                        VelleNix.MiWiDevice wireless = (VelleNix.MiWiDevice)sender;
                        _maintenanceLogList.Update(new MaintenanceLogBookEntry(sender.SerialNumber, sender.ID, MaintenanceLogBookEntry.Action.Stopped, wireless.Login), store => store.LogBookEntries.Add);
                        TimeSpan interval;
                        DateTime dateTime = wireless.LastCommunication;
                        dateTime = dateTime.ToUniversalTime();
                        TimeSpan offset = (DateTime.UtcNow.Subtract(dateTime));
                        // Reports the shorter span. With last communication at 10:00, stop at
                        // 10:30 and the current time 10:10, the difference from the stop is 30
                        // minutes and the elapsed time is 10 minutes, so 10 minutes is shown.
                        if ((wireless.StopDate - wireless.LastCommunication) < offset)
                            interval = wireless.StopDate - wireless.LastCommunication;
                        else
                            interval = offset;
                        MessageBoxResult result =
                            ((StyledMessageBox)
                                TaskDialog.CreateStyledMessageBox(string.Format(Properties.Resources.DownloadStoppedFormat, interval.HumanReadableFormat(), sender.DisplayName), Properties.Resources.DownloadStoppedHeader,
                                    MessageBoxButton.OKCancel)).UnderlyingMessageBox.Show();
                        // OK starts a download to a temporary file flagged as after-stop. Cancel
                        // does nothing further.
                        if (result == MessageBoxResult.OK)
                        {
                            Download down = new Download(sender, DownloadLocation.TemporaryFile)
                                            {
                                                DownloadAfterStop = true
                                            };
                            down.ExecuteCommand();
                        }
                    }
                    // A cloud-enabled logger that was running gets its cloud status rechecked in
                    // the background.
                    if (sender.PreviousStatus == VelleNix.Device.DeviceStatus.Running && sender.IsCloudEnabled())
                    {
                        Task.Factory.StartNew(() => CheckCloudStatus(sender));
                    }
                    // Alarming stops for any realtime dataset bound to this exact logger object.
                    RealtimeDataset ds = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(x => ReferenceEquals(x.Device, sender));
                    if (ds != null)
                    {
                        //Stop realtime alarms if they exist.
                        StopAlarming(ds);
                    }

                }));
            }
            busyThreads--;
        }

        private void device_ResetCompleted(VelleNix.Device sender, AsyncCompletedEventArgs e)
        {
            // busyThreads is decremented before anything else, and reset statistics are appended
            // even when the reset failed.
            busyThreads--;
            if (e.Error != null)
            {
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorResettingFormat, e.Error.Message)));
            }
            StatisticsManager.UsageStats.AppendResetStatistics(sender);

        }

        private void device_RefreshCompleted(VelleNix.Device sender, AsyncCompletedEventArgs e)
        {
            // A refresh only needs its error logged. Success needs no further action here.
            busyThreads--;

            if (e.Error != null)
            {
                AppendLogError(new MTDeviceError(sender, string.Format(Properties.Resources.ErrorRefreshingFormat, e.Error.Message)));
            }
        }
    }
}
