/*
 * Ribbon handlers on the main window cover unit alarms, reports from file, database, memory and
 * bulk sources, report templates, statistics, column visibility, plotting and help. They share
 * window state: the current device in MTDevice, the open report windows, view states, downloaded
 * cloud series, cloud view models, PlotWindow, activeDataset and TemplatePath. Report building is
 * handed to Reports, Device.MetReport and Helpers, and the results are printed or shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using Microsoft.Win32;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Three guards run in order: a device must be loaded, it must have a unit with alarm or
        /// energy-usage alarm settings, and it must be neither running nor armed. Only then does
        /// the alarm dialog open.
        /// </summary>
        private void UnitAlarm(object sender, RoutedEventArgs e)
        {
            if (MTDevice == null)
            {
                MessageBox.Show(Properties.Resources.NoDeviceToConfigureAlarms);
                return;
            }

            // The query is deferred; it is first evaluated by the Any() check below.
            var complexUnits = MTDevice.UnitCollection.Where(unit => MTDevice[unit.Index].HasAlarmSettings || MTDevice[unit.Index].HasEnergyUsageAlarmSettings);

            if (!complexUnits.Any())
            {
                MessageBox.Show(Properties.Resources.ThereAreNoComplexConditionsToConfigure + "\n" + Properties.Resources.SimpleAlarmsCanBeConfiguredUsingTheAlarmsValuesColumnOfTheUnitsView, Properties.Resources.NoAlarmsConditionsAvailable, MessageBoxButton.OK);
                return;
            }

            if (MTDevice.IsRunning || MTDevice.IsArmed)
            {
                Message.Show(Properties.Resources.DeviceMustBeStoppedToConfigureUnitAlarms, Properties.Resources.UnitAlarmsCaption);
                return;
            }

            var unitAlarmsWindow = new UnitAlarmWindow(MTDevice) { Owner = this };

            if (unitAlarmsWindow.ShowDialog() == true)
            {
                // After the dialog is confirmed, the configuration is reloaded. MTDevice is
                // replaced only if opening the new device succeeds, so a failed open keeps the old
                // device.
                var newMetDevice = MTDeviceSupport.GetLatestConfiguration(MTDevice);

                if (Helpers.OpenMTDevice(newMetDevice))
                {
                    MTDevice = newMetDevice;
                }
            }
        }



        private void ReportFromFileBtn_Click(object sender, RoutedEventArgs e)
        {
            // The processor is built from the current device. Its ReportFileNames decides whether
            // a single device file is opened or a report is made.
            var filesToProcess = new BulkFileProcessor(MTDevice);

            if (filesToProcess.ReportFileNames.Count == 1)
            {
                // With exactly one file whose lowercased extension equals the device extension,
                // the file is opened as the current device and no report is generated.
                if (Path.GetExtension(filesToProcess.ReportFileNames[0]).ToLower() == Constants.FileExtensions.DEVICE)
                {
                    var metDevice = new VelleNix.Device(filesToProcess.ReportFileNames[0]);
                    MTDevice = metDevice;
                    return;
                }
            }

            var allDatasetItems = DatasetItemCollection();
            Reports.GenerateMetReportFromDatasetItems(allDatasetItems);
        }

        /// <summary>
        /// The two checks are independent, so both a dataset report and an energy plot report can
        /// come from one click. The energy report is skipped when there are no daily summaries.
        /// </summary>
        private void ReportFromDBBtn_Click(object sender, RoutedEventArgs e)
        {
            if (localViewStates.Any(vs => vs is Reports.DSViewStates.DatasetViewState))
            {
                var allDatasetItems = DatasetItemCollection();
                Reports.GenerateMetReportFromDatasetItems(allDatasetItems);
            }

            if (localViewStates.Any(vs => vs is Reports.DSViewStates.SocketViewState))
            {
                var energyDataReports = DailyEnergySummaryReports();

                if (energyDataReports.Any())
                {
                    Reports.GeneratePlotReportFromSocketViewStates(energyDataReports);
                }
            }
        }

        private void ReportFromMemoryBtn_Click(object sender, RoutedEventArgs e)
        {
            // A selected cloud device still counts as pending unless it is either a local download
            // or marked downloaded.
            var cloudDevicesToDownload = cloudOtherVM.SelectedDevices.Where(device => !device.DeviceReport.LocalDownload && !device.DeviceReport.IsDownloaded).ToList();
            var haveDownloadedAll = cloudDevicesToDownload.Count() == 0;

            if (!haveDownloadedAll)
            {
                // The message text is pluralised from the count. Two pending devices, e.g. serials
                // A and B, give "devices are ... A, B" with caption "Downloading Devices"; one
                // gives "device is" and "Downloading Device".
                var deviceNames = string.Join(", ", cloudDevicesToDownload.Select(d => d.Serial));
                var s = cloudDevicesToDownload.Count() == 1 ? "" : "s";
                var deviceOrDevices = cloudDevicesToDownload.Count() == 1 ? "device is" : "devices are";
                Message.ShowAlert("The following " + deviceOrDevices + " still downloading. Please wait until it finishes then attempt to generate the report again.\n\n" + deviceNames, "Downloading Device" + s);
                return;
            }


            var allDatasetItems = DatasetItemCollection();

            Reports.GenerateMetReportFromDatasetItems(allDatasetItems);
            // Unlike the database path, the socket summaries are passed on here without checking
            // whether any exist.
            Reports.GenerateMetReportFromSocketViewStates(DailyEnergySummaryReports());
        }


        /// <summary>
        /// Two paths. For a wireless current device, one report is built per wireless parent from
        /// downloaded cloud series, and the successful file names are printed if there are any.
        /// Otherwise every open report window adds to a shared dataset collection that goes to one
        /// bulk report, forced windows are generated on their own, and the name list is printed
        /// even if empty.
        /// </summary>
        private void BulkReportBtn_Click(object sender, RoutedEventArgs e)
        {
            var fileNameList = new List<string>();
            var datasetCollection = new Dictionary<VelleNix.Dataset, Reports.Grid.ReportWindow>();
            var forcedFileNames = new List<Reports.Grid.ReportWindow>();

            if (MTDevice != null && MTDevice.IsWirelessDevice)
            {
                var miWiDeviceList = Reports.reportList.Where(x => x != null && x.HasDevices).Select(x => x.MTReport.MTDevice).Where(y => y.IsWirelessDevice).Cast<VelleNix.MiWiDevice>().Where(h => h.Parent != null);
                // Parents are taken from wireless devices in open reports that have a parent,
                // de-duplicated so that several children under one parent yield one report.
                var parentList = miWiDeviceList.Select(x => x.Parent).Distinct();
                foreach (var parent in parentList)
                {
                    var cloudDevices = dataDownloadSeriesList.Where(x => x.Item1.WirelessParent != null && x.Item1.WirelessParent.Serial.Equals(parent.Serial));
                    
                    if (cloudDevices.Any())
                    {
                        // Parental groups are created only on first use, with the first group made
                        // active.
                        if (parent.ParentalGroups == null)
                        {
                            parent.ParentalGroups = new Device.WirelessSubordinateCollection(parent).WirelessGroup;
                            parent.ActiveGroup = parent.ParentalGroups.ElementAt(0);
                        }
                        // Parent datasets are cleared first so the report holds only the datasets
                        // built in this pass.
                        parent.ClearDatasets();
                        foreach (var cloudDevice in cloudDevices)
                        {
                            // Children whose downloaded series has no readings add no dataset.
                            if (cloudDevice.Item2.Readings.Count > 0)
                            {
                                var dataSet = cloudDevice.Item1.CreateDataset(cloudDevice.Item2.Readings.Select(x => x as Csv.IReading).ToList(), false);
                                var foundDevice = parent.DeviceList.FindByNodeAddress(cloudDevice.Item1.NodeAddress) as VelleNix.MiWiDevice;
                                // These are status entries whose Field matches one of the
                                // dataset's row-group keys as a string, ordered by SortOrder. Only
                                // the first is used, parsed as a hexadecimal UInt16, so an id of
                                // "1A" gives 26.
                                var statusIds = cloudVM.DataMappingLegacyStatusList.Where(d => dataSet.RowGroup.Data.Select(ds => ds.Key.ToString()).ToList().Contains(d.Field)).OrderBy(x => x.SortOrder).Select(x => x.StatusId.ToString()).ToList();
                                // Status flag text is set only when the child is found in the
                                // parent's device list and at least one status matched.
                                if (foundDevice != null && statusIds.Count > 0)
                                    dataSet.StatusFlagsText = new VelleNix.Definitions.MiWiDeviceStatus(foundDevice.ProductId, UInt16.Parse(statusIds.FirstOrDefault(), System.Globalization.NumberStyles.AllowHexSpecifier)).GetFlagsText();
                            }
                        }
                        var str = (new Device.MetReport(parent)) as Reports.IMTReport;
                        var result = str.Generate();

                        // Reports that do not end in Success add no file name and raise no
                        // message.
                        if (result.Status == VelleNix.Reports.ReportStatus.Success)
                        {
                            fileNameList.Add(result.Filename);
                        }
                    }
                }
                if (fileNameList.Count() > 0)
                    Helpers.PrintReportList(fileNameList);
            }
            else
            {
                foreach (var grid in reportWindows)
                {
                    Helpers.AddUniqueParentalGroupsToReportBeforeDataset(grid);
                    // The collection is passed in and handed back, so it accumulates datasets
                    // across all windows. forcedFileNames goes by ref so the call can supply the
                    // windows whose reports are generated separately.
                    datasetCollection = grid.GetDatasetReportCollection(datasetCollection, ref forcedFileNames);

                    if (forcedFileNames.Count > 0)
                    {
                        // Each forced window's report is generated, skipping null windows, null
                        // reports and results without a file name.
                        fileNameList.AddRange(forcedFileNames.Where(x => x != null && x.MTReport != null).Select(y => (y.MTReport as Reports.IMTReport).Generate()).Where(z => z.Filename != null).Select(a => a.Filename));
                    }
                }

                if (datasetCollection.Count() > 0)
                {
                    // All datasets gathered from every window go into a single bulk report call
                    // after the loop.
                    fileNameList.AddRange(Device.MetReport.BulkReport(datasetCollection).ToList());
                }

                Helpers.PrintReportList(fileNameList);

            }
        }

        private void ReportTemplateBtn_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts in the folder Helpers returns, or in the last TemplatePath when
            // that is empty.
            var newFilePath = Helpers.GetTemplateFolder();

            if (!string.IsNullOrEmpty(newFilePath))
            { TemplatePath = newFilePath; }

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = TemplatePath;
            dlg.Filter = Constants.FileExtensions.OpenOfficeDocuments;
            dlg.DefaultExt = Constants.FileExtensions.LibreOffice;
            dlg.CheckFileExists = true;
            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                // The chosen file's folder is saved to settings so the next dialog starts there.
                TemplatePath = Path.GetDirectoryName(dlg.FileName);
                Properties.Settings.Default.TemplateFolder = TemplatePath;
                Properties.Settings.Default.Save();

                string filePath = dlg.FileName;
                var file = new FileInfo(filePath);
                Reports.Grid.ReportWindow activeDocument = Helpers.ActiveDocumentIsReportWindow();
                // The template is attached only when the active document is a report window
                // holding a Device.MetReport; otherwise choosing a file only updates the saved
                // folder.
                if (activeDocument != null && activeDocument.MTReport is LORRIRIA.Device.MetReport)
                    activeDocument.MTReport.Template = file;
            }
        }

        private void ReportStatisticsBtn_Click(object sender, RoutedEventArgs e)
        {
            var stats = new StatisticsWindow(Helpers.StatisticsDatasets()) { Owner = this };
            stats.ShowDialog();
        }

        public void ReportColumnsBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Output column visibility is updated on every open report window in the container,
            // skipping null entries and other content.
            foreach (var grid in lorririaContainer.DocumentWindows.Where(dw => dw != null && dw.Content is Reports.Grid.ReportWindow))
            {
                (grid.Content as Reports.Grid.ReportWindow).OutputColumnVisiblity();
            }
        }

        private void btnMTPlot_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without an active dataset. A dataset with no statistics, such as the
            // memory view, is rejected before any window is created.
            if (activeDataset != null)
            {
                if (activeDataset.StatisticsList.Count() == 0)
                {
                    LORRIRIA.Message.ShowError("The active document is not valid for plotting.\n\nEnsure the active report is not the memory (live readings) view,\nthen attempt again.", "Cannot Create Plot");
                    return;
                }

                // A plot window is built only when none exists or the last one was closed;
                // otherwise the existing window is shown again.
                if (PlotWindow == null || PlotWindow.IsClosed)
                {
                    var plotWindow = new LORRIRIA.MTPlot.MTPlotWindow(MTDevice, activeDataset) { Owner = Application.Current.MainWindow, Left = 0, Top = 0 };
                    Helpers.SetupPlotWindow();
                    PlotWindow = plotWindow;
                    Dictionary<string, VelleNix.Plot> plotCollection = new Dictionary<string, VelleNix.Plot>();


                    // Counts the datasets added to the window; it is only compared with zero at
                    // the end.
                    double plottedChannels = 0.0;
                    foreach (var dr in lorririaContainer.DocumentWindows.Where(dw => dw.Content is Reports.Grid.ReportWindow && (dw.Content as Reports.Grid.ReportWindow).MTReport != null))
                    {
                        var reportWindow = dr.Content as Reports.Grid.ReportWindow;
                        if (reportWindow.MTReport.MTDevice != null)
                        {
                            // PlotWindow is already the new window here, so its DvPlotting device
                            // list decides which shown items qualify. If DvPlotting is null, the
                            // report contributes nothing.
                            var items = reportWindow.ReportItems().OfType<Reports.ReportItem>().Where(ri => ri.Show && ri.DatasetItem != null && (PlotWindow.DvPlotting != null && PlotWindow.DvPlotting.Devices.Any(pd => pd.Serial == ri.DatasetItem.Device.Serial)));

                            var datasetItems = Helpers.DistinctItems(items.Select(di => di.DatasetItem));

                            foreach (var datasetItem in datasetItems)
                            {
                                // plotCollection is shared across all reports, so items handled
                                // earlier can affect the plot chosen for later ones.
                                var plot = Helpers.AssignPlotToDatasetItem(datasetItem, plotCollection);
                                PlotWindow.Add(datasetItem.Dataset, plot);
                                plottedChannels++;
                            }
                        }
                        else
                        {
                            // Reports without a device are treated as parent reports, and their
                            // parent items are plotted from wireless child channels.
                            var parentItems = reportWindow.ParentReportItems();

                            if (parentItems.Count > 0)
                            {
                                List<VelleNix.Channels.Channel> usedChannels = new List<VelleNix.Channels.Channel>();
                                // Only wireless devices in the plotting list whose parent is this
                                // report's device are handled. A child with no device profile
                                // matching its product id is skipped.
                                foreach (var childDevice in PlotWindow.DvPlotting.Devices.Where(dev => dev.IsWirelessDevice && dev.Parent == reportWindow.MTReport.MTDevice))
                                {
                                    var dpvm = cloudVM.DeviceProfiles.FirstOrDefault(d => d.ProductID == (childDevice as VelleNix.MiWiDevice).ProductId.ToString());
                                    if (dpvm != null)
                                    {
                                        // Only visible channels with rounding from 1 to 4 are
                                        // considered.
                                        foreach (var channel in childDevice.ChannelList.Where(x => x.Visible == true && x.ChannelInfo.Rounding > 0 && x.ChannelInfo.Rounding < 5))
                                        {
                                            // Names are compared in lower case. Only relative
                                            // humidity and temperature channels create a child
                                            // plot, and other names are ignored.
                                            switch (channel.ChannelInfo.Name.ToLower())
                                            {
                                                case "relative humidity":
                                                case "temperature":
                                                    var unit = VelleNix.Helper.ComponentDescriptorList.GetUnit(channel.ChannelInfo.Name);
                                                    var channelTypeID = MTCommon.Extensions.RoundingValue.GetRounding(channel.ChannelInfo.Rounding);
                                                    var childDVM = new LORRIRIA.DeviceVM(childDevice.Serial, Guid.Parse(dpvm.Id), unit.Code, (short)(int)channelTypeID, dpvm.MaxLogIntervalSeconds);

                                                    // The parent channel is looked up by the same name
                                                    // on the first parent item's device. When none is
                                                    // found, the report device's first channel is used.
                                                    VelleNix.Channels.Channel matchingChannel = parentItems.First().Dataset.Device.Channels[channel.ChannelInfo.Name];
                                                    if (matchingChannel != null)
                                                    {
                                                        PlotWindow.AddChildDVPlot(reportWindow.MTReport.MTDevice, matchingChannel, childDVM);
                                                    }
                                                    else
                                                    {
                                                        PlotWindow.AddChildDVPlot(reportWindow.MTReport.MTDevice, reportWindow.MTReport.MTDevice.Channels.First(), childDVM);
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }

                                // Existing parent channel plots are cleared before the parent
                                // items are added again.
                                PlotWindow.ClearParentChannelPlots();
                                foreach (var parentItem in parentItems)
                                {
                                    // usedChannels stops a wireless channel from going to more
                                    // than one parent item. The first item that finds a visible
                                    // wireless channel claims it, and later items see only
                                    // channels not yet claimed.
                                    var channels = (PlotWindow.DvPlotting as TableVM).Children.Where(vm => vm != null && vm.Channel != null && vm.Channel.Visible == true).Select(c => c.Channel);
                                    var wirelessParentChannels = channels.Where(c => c.Device.IsWirelessDevice && !usedChannels.Contains(c)).ToList();
                                    usedChannels.AddRange(wirelessParentChannels);
                                    if (wirelessParentChannels.Any())
                                    {
                                        // The channel used is the first one whose first unit
                                        // equals the parent's full unit of measure; without one,
                                        // the item is skipped.
                                        var unit = wirelessParentChannels.FirstOrDefault(c => c.Units[0].Equals(Drarivia.VM.DrariviaParentVM.getFullUnitOfMeasure()));
                                        if (unit != null)
                                        {
                                            var virtualDataset = parentItem.Dataset.GetChannelDataset(unit as VelleNix.ChannelAnalog);

                                            // The copy is named Prefix_ChannelName and keeps the
                                            // item's dates. It receives only readings strictly
                                            // after the plot start and up to the plot end, so with
                                            // a 10:00 to 11:00 window a 10:00 reading is dropped
                                            // and an 11:00 reading kept.
                                            VelleNix.Dataset newFilteredDataset = new VelleNix.Dataset(virtualDataset.Device, parentItem.Dataset.Prefix + "_" + parentItem.Dataset.ChannelName, parentItem.Dataset.StartDate, parentItem.Dataset.EndDate);
                                            var nds = virtualDataset.Readings.GetReadings(r => r.TimeStamp > PlotWindow.StartDate && r.TimeStamp <= PlotWindow.EndDate);
                                            foreach (var r in nds)
                                            {
                                                VelleNix.Device.ReadingValue nr = new VelleNix.Device.ReadingValue(r.TimeStamp, r.Value);
                                                newFilteredDataset.Readings.Add(nr);
                                            }

                                            Dictionary<string, VelleNix.Plot> newPlotCollection = new Dictionary<string, VelleNix.Plot>();

                                            // A plot is looked up by channel description, unit
                                            // symbol and format. Failing that it is looked up by
                                            // description and format, and last by the key
                                            // Name_Format from GetPlot.
                                            var key = VelleNix.Plot.GetPlots().Where(x => x.Name.Equals((wirelessParentChannels.First() as VelleNix.ChannelAnalog).Description) && x.Units.Contains(unit.Units[0].Symbol) && x.Format.ToString().Equals(unit.Format)).FirstOrDefault();
                                            if (key == null)
                                            {
                                                key = VelleNix.Plot.GetPlots().Where(x => x.Name.Equals((wirelessParentChannels.First() as VelleNix.ChannelAnalog).Description) && x.Format.ToString().Equals(unit.Format)).FirstOrDefault();
                                            }
                                            if (key == null)
                                            {
                                                key = VelleNix.Plot.GetPlot(unit.Name + "_" + unit.Format);
                                            }
                                            if (key != null)
                                            {
                                                key.Scale = unit.Units[0].Scale;

                                                // The collection is new for each parent item, so it
                                                // holds at most one plot, keyed by the dataset
                                                // serial.
                                                if (!newPlotCollection.ContainsKey(newFilteredDataset.Serial))
                                                { newPlotCollection.Add(newFilteredDataset.Serial, key); }
                                            }

                                            // The filtered dataset is added only when a plot was
                                            // found and the window does not already list it.
                                            if (newPlotCollection.Count > 0 && !PlotWindow.PlottedDatasets.Contains(newFilteredDataset))
                                            {
                                                PlotWindow.Add(newFilteredDataset, newPlotCollection.First().Value);
                                                plottedChannels++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // When no report contributed a dataset, the user is told and the new, empty
                    // window is closed.
                    if (plottedChannels == 0)
                    {
                        MessageBox.Show("There are no actively shown channels from expanded groups on any open reports.\n\nOnly those actively shown channels can be plotted.\n\nTherefore, no plot can be made.");
                        PlotWindow.Close();
                    }
                }
                else
                {
                    (PlotWindow as MTPlot.MTPlotWindow).ShowWindow();
                }
            }
        }



        private void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            // The manual address is a fixed string; splitting on '#' keeps only the part before
            // any fragment, and the shell opens it with the default handler.
            var url = string.Format("https://www.manuals.example/download/user_manual");
            var arr = url.Split('#');
            url = arr[0];
            System.Diagnostics.Process.Start(url);
        }
    }
}
