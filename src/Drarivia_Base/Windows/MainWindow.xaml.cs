/*
 * Window helpers that tie device downloads, report windows, cloud monitoring, Excel export and
 * pressure-sensor calibration to the main window. The static predicates match reports, windows,
 * download statuses and save-folder pairs to a dataset, device or file, for use in searches
 * elsewhere in the class. Enabling and disabling cloud monitoring loop over the chosen devices and
 * take each one out of the shared pending sets _devicesToCloud and _devicesToUncloud once it has
 * been handled. Cloud, export and calibration work reaches the user through Dispatcher.Invoke, so
 * those methods can be called from a worker thread.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using LORRIRIA.Auth;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using Microsoft.WindowsAPICodePack.Dialogs;
using MT.Cloud.Common;
using MT.Cloud.DB.API;
using MTControls;
using LORRIRIA.Cloud;
using LORRIRIA.Database;
using Dataset = VelleNix.Dataset;
using DatasetViewState = LORRIRIA.Reports.DatasetViewState;
using Channel = VelleNix.Channels.Channel;
using LORRIRIA.Exporters;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Security;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using Microsoft.VisualBasic.Devices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Media.TextFormatting;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// True when any DatasetViewState child of the report holds the realtime dataset's
        /// underlying Dataset. Other child types are skipped by OfType.
        /// </summary>
        private static bool ReportContainsDataset(MTReport report, RealtimeDataset dataset)
        {
            return report.Children.OfType<DatasetViewState>().Any(view => dataset.Dataset.Equals(view.Dataset));
        }

        private static void ShowNoDataToDownload(Device device)
        {
            System.Windows.MessageBox.Show(string.Format(Properties.Resources.DeviceDoesNotContainDataFormat, device.SerialNumber, device.ID), Properties.Resources.NoDataToDownload);
        }

        /// <summary>
        /// A status counts as a pending download only when it is not complete and carries a
        /// non-null dataset equal to the given one. The null check comes first so that Equals is
        /// never called on a missing dataset.
        /// </summary>
        private static bool IsPendingDownloadOf(DeviceDownloadStatus status, Dataset dataset)
        {
            if (status.IsComplete)
                return false;
            if (status.Dataset == null)
                return false;
            return status.Dataset.Equals(dataset);
        }

        private static bool ChecklistContainsDevice(Dictionary<Device, List<DeviceDownloadStatus>> checklist, Device device)
        {
            return checklist.Keys.Contains(device);
        }

        /// <summary>
        /// The result goes to HandleGenericCloudResult with true, and its return value is dropped
        /// here.
        /// </summary>
        private void StartCloudLoggerSeries(Device device)
        {
            HandleGenericCloudResult(CloudManager.Manager.StartLoggerSeries(device), true);
        }

        private static bool IsSaveFolderPairFor(RealTimeDeviceSaveFolderPair pair, Device device)
        {
            return pair.Device.Equals(device);
        }

        /// <summary>
        /// Windows are matched by the report's DatabaseKey rather than by object identity, so a
        /// reloaded copy of a report still finds its window.
        /// </summary>
        private static bool IsWindowForReport(ReportWindow window, MTReport report)
        {
            return window.ReportItem.DatabaseKey == report.DatabaseKey;
        }

        /// <summary>
        /// Opens a window for each report kind turned on in settings, in the order graph, grid,
        /// statistics. After the first one, each later report is built from the previous report
        /// instead of the raw data. Example: with graph and statistics on and grid off, the graph
        /// is built from data and the statistics view from that graph. With graph off and a
        /// non-null currentReport passed in, the grid is built from that report. Returns the last
        /// report made, or the incoming currentReport if none is turned on.
        /// </summary>
        private MTReport ShowReportsOnDownload(Dataset data, MTReport currentReport)
        {
            if (Settings.Default.ShowGraphOnDownload)
            {
                currentReport = new MTGraph(data);
                GenerateReportWindow(currentReport);
            }
            if (Settings.Default.ShowGridOnDownload)
            {
                if (currentReport == null)
                    currentReport = new MTGrid(data);
                else
                    currentReport = new MTGrid(currentReport);
                GenerateReportWindow(currentReport);
            }
            if (Settings.Default.ShowStatisticsOnDownload)
            {
                if (currentReport == null)
                    currentReport = new MTStatisticsView(data);
                else
                    currentReport = new MTStatisticsView(currentReport);
                GenerateReportWindow(currentReport);
            }
            return currentReport;
        }

        private static bool IsRealtimeDatasetFor(RealtimeDataset realtimeDataset, Dataset dataset)
        {
            return realtimeDataset.Dataset.Equals(dataset);
        }

        /// <summary>
        /// Maps a changed property name to its lowercase resource label and adds it once. A name
        /// that matches none of the four leaves change as string.Empty, which is then added at most
        /// once.
        /// </summary>
        private static void AddUserChange(List<string> changes, PropertyChangedEventArgs e)
        {
            string change = string.Empty;
            string propertyName = e.PropertyName;
            if (propertyName == "<unreadable group property>")
                change = Properties.Resources.GroupLowercase;
            else if (propertyName == "<unreadable first name property>")
                change = Properties.Resources.FirstNameLowercase;
            else if (propertyName == "<unreadable last name property>")
                change = Properties.Resources.LastNameLowercase;
            else if (propertyName == "<unreadable email property>")
                change = Properties.Resources.EmailLowercase;

            if (!changes.Contains(change))
                changes.Add(change);
        }

        private static bool IsReportWindowForFile(ReportWindow window, string file)
        {
            return window.ReportItem.LastSaveLocation == file;
        }

        /// <summary>
        /// object.Equals is used so that a window whose ToolTip is null simply fails to match
        /// instead of throwing.
        /// </summary>
        private static bool IsDockingWindowForFile(DockingWindow window, string file)
        {
            return object.Equals(window.ToolTip, file);
        }

        /// <summary>
        /// Enables cloud monitoring for the selected devices. A device is compatible only if every
        /// channel's sensor unit type is in the cloud's supported list. The whole selection is
        /// refused when none are compatible or the account limit would be passed. Messages are
        /// marshalled through the dispatcher.
        /// </summary>
        private void EnableCloudForDevices(IEnumerable<Device> selected, int currentDeviceCount, uint maxDeviceCount)
        {
            Func<IEnumerable<Unit>, string> GetUnitList = FormatUnitList;

            // Polls up to 20 times, at 0, 100, …, 1900 ms of waiting, sleeping 100 ms after each
            // empty answer, for about 2 s in total.
            const int timeout = 2000;
            const int interval = 100;
            int waited = 0;
            UnitType[] supportedTypes = null;
            while (waited < timeout)
            {
                supportedTypes = CloudManager.Manager.GetSupportedUnitTypes();
                if (supportedTypes != null && supportedTypes.Length != 0)
                    break;
                Thread.Sleep(interval);
                waited += interval;
            }

            List<Tuple<Device, List<Unit>>> incompatible = new List<Tuple<Device, List<Unit>>>();
            List<Device> compatible = new List<Device>();
            foreach (Device device in selected)
            {
                List<Unit> unsupportedUnits = new List<Unit>();
                foreach (Channel channel in device.Channels)
                {
                    Unit unit = channel.SensorUnit;
                    // If the supported list never arrived, supportedTypes is null. Every unit then
                    // counts as unsupported, so every device lands in incompatible.
                    if (supportedTypes == null || !supportedTypes.Contains(unit.Type))
                        unsupportedUnits.Add(unit);
                }
                if (unsupportedUnits.ListAny())
                    incompatible.Add(new Tuple<Device, List<Unit>>(device, unsupportedUnits));
                else
                    compatible.Add(device);
            }

            // Incompatible devices leave the pending set at once because they will not be
            // processed in the loop below.
            _devicesToCloud.RemoveMany(incompatible.Select(item => item.Item1));

            if (!compatible.ListAny())
            {
                IEnumerable<Unit> units = incompatible.SelectMany(item => item.Item2).Distinct();
                Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show(CloudRes.AllDevicesNotCompatible + GetUnitList(units), CloudRes.DevicesNotCompatible)));
                _devicesToCloud.RemoveMany(selected);
                return;
            }

            // The limit is checked against the count of all selected devices, incompatible ones
            // included. Example: 3 already enabled, 2 selected (one incompatible) and a max of 4
            // gives 5 > 4, so nothing is enabled.
            if (currentDeviceCount + selected.Count() > maxDeviceCount)
            {
                Dispatcher.Invoke(new Action(() => ShowCloudDeviceLimitMessage(maxDeviceCount)));
                _devicesToCloud.RemoveMany(selected);
                return;
            }

            // Devices are enabled one at a time. A failure on one is logged, and the loop goes on
            // to the rest.
            foreach (Device device in compatible)
            {
                try
                {
                    DebugOut.WriteLine("<unreadable category>", "<unreadable enabling message>", new object[] { device.SerialNumber });
                    CloudResult result = CloudManager.Manager.AddLoggerToMyAccount(device);
                    // On a failed result, HandleGenericCloudResult gets the first chance to deal
                    // with it. Only when it returns false is the failure logged as an error, with
                    // extra details for DeviceLimitExceeded.
                    if (result.IsSuccess())
                    {
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.EnabledCloudForDeviceFormat, device.ToDisplayString()));
                    }
                    else if (!HandleGenericCloudResult(result, true))
                    {
                        DebugOut.WriteLine("<unreadable category>", "<unreadable enable failed message>", new object[] { device.SerialNumber, result });
                        string details = string.Empty;
                        if (result == CloudResult.DeviceLimitExceeded)
                            details = CloudRes.DeviceLimitExceeded;
                        MTError error = new MTError(string.Format(CloudRes.UnableToEnableCloudFormat, device.ToDisplayString()).AddCloudResultCode(result), null, null, details);
                        AppendLogError(error);
                    }
                }
                catch (Exception ex)
                {
                    DebugOut.WriteLine("<unreadable category>", "<unreadable enable failed message>", new object[] { device.SerialNumber, ex.GetInnerMessage() });
                    MTError error = new MTError(string.Format(CloudRes.UnableToEnableCloudFormat, device.ToDisplayString()), ex, string.Empty, ex.GetInnerMessage());
                    AppendLogError(error);
                }
                finally
                {
                    // Runs whether the call succeeded, failed or threw, so no device stays in the
                    // pending set.
                    _devicesToCloud.Remove(device);
                }
            }

            // Partial success: devices that were enabled are not rolled back, and the user is told
            // which devices were skipped and which units blocked each one.
            if (incompatible.ListAny())
            {
                string incompatibleDeviceList = string.Join(Environment.NewLine, incompatible.Select(item => item.Item1.ToDisplayString() + GetUnitList(item.Item2)));
                Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show(string.Format(CloudRes.SomeDevicesNotCompatibleFormat, incompatibleDeviceList), CloudRes.DevicesNotCompatible)));
            }

            // Clears the remaining selection from the pending set on the normal path.
            _devicesToCloud.RemoveMany(selected);
        }

        /// <summary>
        /// Shows the account-limit message as a modal dialog owned by this window, so it stays
        /// above the main window until it is closed.
        /// </summary>
        private void ShowCloudDeviceLimitMessage(uint maxDeviceCount)
        {
            CloudAccountMessageBox messageBox = new CloudAccountMessageBox { Owner = this };
            CloudAccountMessageVM viewModel = new CloudAccountMessageVM(new ViewService(messageBox), CloudRes.CannotEnableCloudMonitoring, string.Format(CloudRes.CannotCloudEnableCountExceededFormat, maxDeviceCount));
            messageBox.DataContext = viewModel;
            messageBox.ShowDialog();
        }

        /// <summary>
        /// The worker runs DoDownload(true) when started and disposes itself on completion. The
        /// caller still has to call RunWorkerAsync.
        /// </summary>
        private BackgroundWorker CreateDownloadWorker()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => DoDownload(true);
            worker.RunWorkerCompleted += (sender, e) => worker.Dispose();
            return worker;
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous. The export runs on the window's thread at Background
        /// priority, and the caller blocks until every file is done.
        /// </summary>
        private void ExportFilesToExcelInBackground(string[] files, int maxRows)
        {
            Dispatcher.Invoke(new Action(() => ExportFilesToExcel(files, maxRows)), DispatcherPriority.Background);
        }

        /// <summary>
        /// Each file is loaded, exported next to the report's LastSaveLocation with the extension
        /// changed, and recorded in the audit trail. A file that fails to load, including one that
        /// does not load as an MTFFReport, lands in the catch. Its error is shown, and the loop
        /// continues with the next file.
        /// </summary>
        private void ExportFilesToExcel(string[] files, int maxRows)
        {
            foreach (string file in files)
            {
                try
                {
                    MTReport report = (VelleNixFileFormat.Load(file) as MTFFReport).Report;
                    ExcelExporter exporter = new ExcelExporter(report);
                    // Caps the rows the exporter writes per worksheet at the caller's value.
                    exporter.MaxRowsPerWorksheet = maxRows;
                    string path = Path.ChangeExtension(report.LastSaveLocation, "<unreadable extension>");
                    exporter.Save(path);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.CopiedDataToExcelFormat, report.Title));
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(file + Environment.NewLine + string.Format(Properties.Resources.UnableToExportToExcelFormat, ex.Message), Properties.Resources.UnableToExport);
                }
            }
        }

        /// <summary>
        /// Disables cloud monitoring device by device, without the compatibility or limit checks
        /// used when enabling. A failure on one device is logged, and the loop continues.
        /// </summary>
        private void DisableCloudForDevices(IEnumerable<Device> selected)
        {
            foreach (Device device in selected)
            {
                try
                {
                    DebugOut.WriteLine("<unreadable category>", "<unreadable disabling message>", new object[] { device.SerialNumber });
                    CloudResult result = CloudManager.Manager.RemoveLoggerFromMyAccount(device);
                    // Failed results are handed to HandleGenericCloudResult first, and only
                    // results it does not handle are logged as errors.
                    if (result.IsSuccess())
                    {
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DisabledCloudForDeviceFormat, device.ToDisplayString()));
                    }
                    else if (!HandleGenericCloudResult(result, true))
                    {
                        DebugOut.WriteLine("<unreadable category>", "<unreadable disable failed message>", new object[] { device.SerialNumber, result });
                        MTError error = new MTError(string.Format(CloudRes.UnableToDisableCloudFormat, device.ToDisplayString()).AddCloudResultCode(result));
                        AppendLogError(error);
                    }
                }
                catch (Exception ex)
                {
                    DebugOut.WriteLine("<unreadable category>", "<unreadable disable failed message>", new object[] { device.SerialNumber, ex.GetInnerMessage() });
                    MTError error = new MTError(string.Format(CloudRes.UnableToDisableCloudFormat, device.ToDisplayString()), ex, string.Empty, ex.GetInnerMessage());
                    AppendLogError(error);
                }
                finally
                {
                    // Runs in every case, so the device always leaves _devicesToUncloud.
                    _devicesToUncloud.Remove(device);
                }
            }
        }

        /// <summary>
        /// Copies the view model's coefficients into the device by index, then writes them and
        /// stamps today's date as the calibration date. The view model must hold at least as many
        /// coefficients as the device. Any exception is shown to the user on the dispatcher thread.
        /// </summary>
        private void WritePressureCoefficients(PR140 device, PressureCoefficientsVM vm)
        {
            try
            {
                // The device's coefficient count sets the loop bound. A shorter view model list
                // throws, and the error is reported through the catch.
                for (int i = 0; i < device.LinearisationCoefficients.Count; i++)
                    device.LinearisationCoefficients[i] = vm.Coefficients[i].Value;
                // Coefficients are written before the calibration date. A failure here stops the
                // method before the date is written.
                device.WriteLinearisationCoefficients(true);
                device.WriteCalibration(DateTime.Today);
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(new Action(() => System.Windows.MessageBox.Show(string.Format("<unreadable error format>", ex.GetInnerMessage()), "<unreadable error title>")));
            }
        }
    }
}
