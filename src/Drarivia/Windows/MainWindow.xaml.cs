/*
 * Handles device events for the main window: the outcomes of realtime downloads, loggers being
 * attached or detached, and changes to device properties. A realtime download that fails because
 * the device disconnected or its channels are in use removes that device's entry from the realtime
 * view. An end-of-dataset outcome schedules a single restart half a second later on a thread-pool
 * timer, and the timer stays in restartRealtimeList until its callback finishes. The attach and
 * detach handlers run their work on the dispatcher thread. Property changes refresh the device
 * view and send cloud updates through HandleGenericCloudResult.
 */
#region Imports

using System;
using System.Linq;
using System.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;
using VelleNix;
using LORRIRIA.Cloud;

#endregion

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        #region Methods

        #region Event Handlers

        #region Device

        /// <summary>
        /// Handles all realtime dataset events. Right now only the Download events are handled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void RealtimeAlarming_DownloadEvents(object sender, DownloadEventArgs e)
        {
            // The device is captured here so that the lookups and the restart callback below find
            // realtime entries by Device equality rather than by dataset.
            var device = e.Dataset.Device;

            // Either exception type means the realtime stream cannot go on, so the entry is
            // removed. FirstOrDefault returns null when the device has no realtime entry, and that
            // null is passed to RemoveRealtimeDataset as it is.
            if (e.DownloadArgs is DeviceDisconnectedException
                //Occurs when the user removes the cable while TempDAS is
                //downloading
                || e.DownloadArgs is ChannelsInUseException)
            {
                //Occurs when the channel has been disconnected (removed)
                //from the comm port

                //Remove the dataset from the realtime view
                RemoveRealtimeDataset(RealtimeAlarming.RealtimeDatasets.FirstOrDefault(a => a.Dataset.Device.Equals(device)));

                // The serial number is logged after the entry has been removed from the view.
                DebugOut.WriteLine(string.Format("Device {0} finished realtime with errors.",
                    e.Dataset.Device.SerialNumber));
            }
            else if (e.DownloadArgs is EndOfDataset)
            {
                //Restart in .5 seconds
                var realtimeDS = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(a => a.Dataset.Device.Equals(device));
                // An end-of-dataset outcome is logged as a failure, although this branch tries to
                // recover by restarting realtime.
                DebugOut.WriteLine(string.Format("Device {0} Failed with a EndOfDataset Exception.",
                    e.Dataset.Device.SerialNumber));
                // A restart is scheduled only while the device still has a realtime entry, because
                // the reading rate for the restart comes from that entry's dataset.
                if (realtimeDS != null)
                {
                    // The variable is declared before the callback so the lambda captures it and
                    // can later remove the same timer instance that is assigned below.
                    System.Threading.Timer timer = null;

                    // The callback runs once on a thread-pool thread rather than the UI thread.
                    TimerCallback callback = (o) =>
                                                 {
                                                     try
                                                     {
                                                         // The reading rate's Seconds value is cast to int
                                                         // and becomes the realtime interval for the
                                                         // restarted device.
                                                         device.StartRealtime(
                                                             (int)realtimeDS.Dataset.ReadingRate.Seconds);

                                                         // The device leaves the no-readings ignore list only
                                                         // when StartRealtime returns normally. If it throws,
                                                         // this line is skipped.
                                                         RealtimeAlarming.RemoveNoReadingsIgnoreDevice(device);
                                                     }
                                                     catch (ArgumentNullException ae)
                                                     {
                                                         // Only ArgumentNullException and
                                                         // InvalidOperationException are turned into logged
                                                         // device errors. Each uses the same resource format
                                                         // with the exception message.
                                                         AppendLogError(
                                                             new MTDeviceError(device,
                                                                               string.Format(
                                                                                   LORRIRIA.Properties.Resources.
                                                                                       ErrorRestartingRealTimeFormat,
                                                                                   ae.Message)));
                                                     }
                                                     catch (InvalidOperationException ioe)
                                                     {
                                                         // The error is logged the same way as for
                                                         // ArgumentNullException, so the log does not show
                                                         // which of the two exceptions occurred.
                                                         AppendLogError(
                                                             new MTDeviceError(device,
                                                                               string.Format(
                                                                                   LORRIRIA.Properties.Resources.
                                                                                       ErrorRestartingRealTimeFormat,
                                                                                   ioe.Message)));
                                                     }
                                                     finally
                                                     {
                                                         // The timer leaves the tracking list whether the
                                                         // restart succeeded or threw, so the list only holds
                                                         // restarts that are still pending.
                                                         restartRealtimeList.Remove(timer);
                                                     }
                                                 };

                    // A due time of 500 ms and an infinite period make the timer fire exactly
                    // once.
                    timer = new System.Threading.Timer(callback, null, 500, Timeout.Infinite);

                    //keep track of all timers that are running though
                    //so they can be cancelled if TempDAS is closed
                    restartRealtimeList.Add(timer);
                }
            }
        }

        /// <summary>
        /// Occurs when a <see cref="Device"/> is attached.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="device"></param>
        internal void Device_LoggerAttached(object sender, Device device)
        {
            // Dispatcher.Invoke is synchronous, so the thread that raised the event waits until
            // the single-argument overload has finished on the UI thread.
            Dispatcher.Invoke(new Action(() => Device_LoggerAttached(device)));
        }

        /// <summary>
        /// Occurs when a <see cref="Device"/> is detached.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="device"></param>
        internal void Device_LoggerDetached(object sender, Device device)
        {
            // Both cloud calls run on the dispatcher thread in order. The logger's series is ended
            // first, then its logger info is updated with both flags set to true.
            Dispatcher.Invoke(new Action(()=>
                {
                    DebugOut.WriteLine("Device.PropertyChanged", "Trigger end of series for {0}", new object[] { device.SerialNumber });
                    HandleGenericCloudResult(CloudManager.Manager.EndLoggerSeries(device), true);

                    DebugOut.WriteLine("Device.PropertyChanged", "Trigger logger info removal for {0}", new object[] { device.SerialNumber });
                    HandleGenericCloudResult(CloudManager.Manager.UpdateLoggerInfo(device, true, true), true);
                }));
        }

        #endregion

        /// <summary>
        /// Handles the update of Device property
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void Device_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sender must be a Device; any other sender makes this cast throw.
            Device device = (Device)sender;
            bool isCloudEnabled = false;

            //Cancel realtime readings
            if (device.IsRealtimeReading && !Extensions.IsMine(device))
            {
                // A device that is reading in realtime but is not this application's own,
                // according to Extensions.IsMine, is removed from the realtime view.
                var ravm = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(a => a.Dataset.Device.Equals(device));
                if (ravm != null)
                    RemoveRealtimeDataset(ravm);

            }
            else if (device.IsRealtimeReading)
            {
                isCloudEnabled = true;
            }

            //rebind the datagrid
            RefreshDeviceView();

            // Only two property names lead to cloud work. CalibrationDate sends an info update and
            // returns. SerialNumber falls through to the MiWi handling below. Any other name
            // returns after the view refresh.
            switch (e.PropertyName)
            {
                case "CalibrationDate":
                    DebugOut.WriteLine("Device.PropertyChanged", "Trigger calibration sync for {0}", new object[] { device.SerialNumber });
                    // Unlike the detach path, the first flag is false here, so the logger info is
                    // updated rather than removed.
                    HandleGenericCloudResult(CloudManager.Manager.UpdateLoggerInfo(device, false, true), true);
                    return;
                case "SerialNumber":
                    break;
                default:
                    return;
            }

            // The remaining steps apply only to MiWi devices whose configuration has been updated.
            if (device as MiWiDevice != null)
            {
                var dupe = device as MiWiDevice;
                if (dupe.UpdatedConfiguration)
                {
                    // For example, a logger that is neither running nor reading in realtime gets
                    // delete = true. Its series is ended and its info is updated with the delete
                    // flag set.
                    bool delete = !device.IsRunning && !device.IsRealtimeReading;

                    //just update the cloud if it's not continuous and we're getting errors. Stop realtime or single reading
                    if (delete)
                    {
                        DebugOut.WriteLine("Device.PropertyChanged", "Could not update {0} but making cloud cleanup calls", new object[] { device.SerialNumber });
                        HandleGenericCloudResult(CloudManager.Manager.EndLoggerSeries(device), true);
                    }

                    //Next update the logger info if possible
                    DebugOut.WriteLine("Device.PropertyChanged", "Trigger logger info update for {0} Delete? {1}", new object[] { device.SerialNumber, delete });
                    // The logger info is updated in every case, and the delete flag computed above
                    // is passed through to it.
                    HandleGenericCloudResult(CloudManager.Manager.UpdateLoggerInfo(device, delete, true), true);

                    //Finally make sure we update the state
                    if (device.IsRealtimeReading)
                    {
                        // The cloud state is set last, after the series and info updates:
                        // RealtimeReading while streaming, otherwise Offline.
                        DebugOut.WriteLine("Device.PropertyChanged", "Trigger state change for {0} to realtime reading", new object[] { device.SerialNumber });
                        HandleGenericCloudResult(CloudManager.Manager.SetLoggerState(device, MT.Cloud.Common.DB.ModelDefs.LoggerStates.RealtimeReading), true);
                    }
                    else
                    {
                        DebugOut.WriteLine("Device.PropertyChanged", "Trigger state change for {0} to offline", new object[] { device.SerialNumber });
                        HandleGenericCloudResult(CloudManager.Manager.SetLoggerState(device, MT.Cloud.Common.DB.ModelDefs.LoggerStates.Offline), true);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
