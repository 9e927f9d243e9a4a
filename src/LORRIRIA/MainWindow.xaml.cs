/*
 * Ribbon and window handlers for the main window: they open diagnostic views, toggle
 * minimise-to-tray, convert files and inspect devices, using the window's `dockSite`,
 * `lstDevices`, `trayIcon` and `fastTimeout`. Batch export is the longest path. It reads the Excel
 * row limit, lets the user pick files, and then runs a delegate on a progress dialog's worker.
 * That delegate first merges the FSTAT and HISTORY flat files into the data files on the mapped
 * device. Then it joins each chain of linked files into one stream and saves it as CSV, split at
 * that row limit. The memory dump, pressure coefficient and device parser handlers each run their
 * work on a background worker or behind a modal dialog.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Microsoft.Exchange.WebServices.Data;
using MTControls;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Wireless;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Opens the debug message log as a read-only document docked in `dockSite`.
        /// </summary>
        private void btnMessages_Click(object sender, ExecuteRoutedEventArgs e)
        {
            new ReadOnlyDocumentWindow(this.dockSite, "Debug Messages", "Debug Messages", null, new DebugMessages()).Activate();
        }


        /// <summary>
        /// Only selected items that are `BoardWMiWiDevice` boards are told to beep, so the user can
        /// find them physically. Any other selected device types are skipped.
        /// </summary>
        private void Locate_Click(object sender, RoutedEventArgs e)
        {
            foreach (var board in this.lstDevices.SelectedItems.OfType<VelleNix.Definitions.BoardWMiWiDevice>())
            {
                board.Beep(60);
            }
        }

        /// <summary>
        /// Uses the first `MiWiManager` among the acquirers. If there is none, nothing opens.
        /// Otherwise the network graph is shown as a document and passed to the report window.
        /// </summary>
        private void btnRSSI_Click(object sender, ExecuteRoutedEventArgs e)
        {
            var miwiMangager = LORRIRIA.Definitions.MTDevices.Acquirers.OfType<VelleNix.Communications.MiWiManager>().FirstOrDefault();
            if (miwiMangager != null)
            {
                var display = new NetworkGraphDisplay(miwiMangager);

                new ReadOnlyDocumentWindow(dockSite, "Hierarchical View", Properties.Resources.WirelessDiagnostics, null, display).Activate();

                GenerateReportWindow(display.Graph);
            }
        }

        /// <summary>
        /// Hides the window to the tray only when three things hold: it was just minimised, a tray
        /// icon exists, and the `MinimizeToTray` setting is on. `RestoreWindow` undoes this.
        /// </summary>
        private void window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == System.Windows.WindowState.Minimized)
            {
                if (trayIcon != null)
                {
                    if (LORRIRIA.Properties.Settings.Default.MinimizeToTray)
                    {
                        trayIcon.Visible = true;
                        this.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Only a left-button double-click on the tray icon restores the window. Other buttons are
        /// ignored.
        /// </summary>
        private void trayIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                RestoreWindow();
            }
        }

        /// <summary>
        /// Hides the tray icon again and shows the window. The state is reset to `Normal` because
        /// the window was hidden while `Minimized`, so `Show` alone would leave it minimised.
        /// </summary>
        private void RestoreWindow()
        {
            trayIcon.Visible = false;
            this.Show();
            this.Focus(); //brings the window into the foreground.
            this.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Flips the shared `fastTimeout` flag and mirrors it in the ribbon button's checked state.
        /// The cast assumes the sender is a ribbon `Button`.
        /// </summary>
        private void btnFastTimeout_Click(object sender, ExecuteRoutedEventArgs e)
        {
            fastTimeout = !fastTimeout;
            ((sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button) as ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase).IsChecked = fastTimeout;
        }

        /// <summary>
        /// Each click opens a separate, non-modal converter window with its own new view model.
        /// </summary>
        private void btnTCConvert_Click(object sender, ExecuteRoutedEventArgs e)
        {
            new TCConverterHelper() { DataContext = new TCConverterVM() }.Show();
        }

        /// <summary>
        /// `maxRows` is the row limit passed to `SaveData` when the combined data is split into
        /// several CSV files.
        /// </summary>
        private void BatchExport_Click(object sender, ExecuteRoutedEventArgs e)
        {
            int maxRows = -7;
            int rowSigBit = -2;
            // A positive version below 11 is refused with a message. A version of zero or less
            // skips that check and falls through to the larger limit.
            var version = Helpers.GetExcelVersion();
            if (version > 0)
            {
                if (version < 11)
                {
                    MessageBox.Show(Properties.Resources.UnsupportedExcelVersionMessage, Properties.Resources.UnsupportedExcelVersionTitle, MessageBoxButton.OK, MessageBoxImage.Hand); return;
                }
            }

            // Worked values: version 11 gives `maxRows` = -7 + 65536 = 65529. Any other accepted
            // version gives -7 + 1048576 = 1048569.
            if (version == 11)
            {
                maxRows += 65536;
                rowSigBit += 256;
            }
            else
            {
                maxRows += 1048576;
                rowSigBit += 16384;
            }

            var filters = VelleNixFileFormat.Filter;
            System.Windows.Forms.OpenFileDialog c = new System.Windows.Forms.OpenFileDialog {
                DefaultExt = VelleNixFileFormat.Extension, Filter = filters, Multiselect = true, ValidateNames = true
            };
            string[] files = null;
            // The delegate reads `files`, which is only assigned after the dialog returns OK, just
            // before the worker starts. It must not run any earlier.
            DoWorkEventHandler exportThread = delegate(object sender2, DoWorkEventArgs e2) {
                // In disk format the device's flat files are CSV. They are merged only when one of
                // them matches the format of the first selected CSV file.
                if (LORRIRIA.Helpers.MappedDevice.DiskFormat)
                {
                    string[] flatFiles = new string[] {LORRIRIA.Helpers.MappedDevice.MappedPath + @"\FSTAT.csv", LORRIRIA.Helpers.MappedDevice.MappedPath + @"\HISTORY.csv"};

                    string exportFile = files.FirstOrDefault(f => f.EndsWith("csv", StringComparison.InvariantCultureIgnoreCase));
                    if (flatFiles.Any(f => exportFile.DoesFileFormatMatchExported(f, MTReportAppSettings.CultureInfo)))
                    {
                        // The targets here are the `000*.csv` files found in the mapped folder
                        // itself, not the files the user selected.
                        string[] dataFile = Directory.GetFiles(LORRIRIA.Helpers.MappedDevice.MappedPath, "000*.csv");
                        var flatSS = new MTDictionary<string, MemoryStream>();
                        for (int i = 0; i < flatFiles.Length; i++)
                        {
                            // A missing flat file still gets an empty stream under its name, so
                            // every data file receives both sections.
                            var ms = new MemoryStream();
                            if (File.Exists(flatFiles[i])) //if the file exists, load it
                            {
                                using (FileStream flatStream = new FileStream(flatFiles[i], FileMode.Open, FileAccess.Read))
                                {
                                    ms.CopyStreamToStream(flatStream);
                                }
                            }

                            flatSS.Add(Path.GetFileName(flatFiles[i]), ms);
                        }

                        foreach (var data in dataFile) //repackage the flat files in each .ezd, csv file
                        {
                            using (FileStream fs = new FileStream(data, FileMode.Open, FileAccess.Read | FileAccess.Write))
                            {
                                using (StreamReader sr = new StreamReader(fs, CultureInfo.CurrentCulture.ToEncoding()))
                                {
                                    var dataSS = MTE.BuildStreams(sr);
                                    // The flat-file streams come first in the concatenation and
                                    // `GroupBy` keeps the first value per key. So a section of the
                                    // data file with the same name is replaced by the flat file's
                                    // version.
                                    var totalSS = flatSS.Concat(dataSS)
                                                        .GroupBy(pair => pair.Key)
                                                        .ToMTDictionary(pair => pair.Key, pair => pair.FirstOrDefault().Value);
                                    MTE.ExportFile(totalSS, fs);

                                    // Trims whatever the old, longer content left beyond the end
                                    // of the newly written data.
                                    fs.SetLength(fs.Position); //truncates the file
                                }
                            }

                            // Copying to a random name and deleting the original gives each
                            // rewritten file a new name in the same folder.
                            File.Copy(data, Path.Combine(LORRIRIA.Helpers.MappedDevice.MappedPath, Path.GetRandomFileName() + ".csv"));
                            File.Delete(data);
                        }                        
                    }
                }
                else
                {
                    // In the other format the flat files are `.CMD` sections, and only the
                    // selected files with the VelleNix extension are rewritten.
                    string[] flatFiles = new string[] { LORRIRIA.Helpers.MappedDevice.MappedPath + @"\FSTAT.CMD", LORRIRIA.Helpers.MappedDevice.MappedPath + @"\HISTORY.CMD" };
                    string[] dataFile = files.Where(f => f.EndsWith(VelleNixFileFormat.Extension, StringComparison.InvariantCultureIgnoreCase)).ToArray();

                    for (int i = 0; i < dataFile.Length; i++)
                    {
                        string data = dataFile[i];
                        using (FileStream dataStream = new FileStream(data, FileMode.Open, FileAccess.Read | FileAccess.Write))
                        {
                            var oldSS = VelleNixFileFormat.ParseStreams(new StreamReader(dataStream));
                            oldSS.Remove("00000000.CMD"); //all header info is included in the flat files
                            for (int j = 0; j < flatFiles.Length; j++)
                            {
                                string flat = flatFiles[j];
                                if (File.Exists(flat)) //if the file exists, load it
                                {
                                    // The section is replaced or added only when its flat file
                                    // exists. A missing flat file leaves the data file's own
                                    // section unchanged.
                                    oldSS[Path.GetFileName(flat)] = new MemoryStream();
                                    using (FileStream flatStream = new FileStream(flat, FileMode.Open, FileAccess.Read))
                                    {
                                        flatStream.Position = 0; //start at the beginning of the file
                                        flatStream.CopyTo(oldSS[Path.GetFileName(flat)]); //copy the flat file into the matching name file
                                    }
                                }
                            }

                            // Rewinds so the export overwrites the file from its start, after
                            // parsing has moved the position.
                            dataStream.Position = 0;

                            MTE.ExportFile(oldSS, dataStream); //export the complete file back out

                            //truncate the rest of the stream.  After writing the stream, the position is at the end of the last line, so truncate the rest of the file
                            dataStream.SetLength(dataStream.Position);
                        }

                        File.Copy(data, Path.Combine(LORRIRIA.Helpers.MappedDevice.MappedPath, Path.GetRandomFileName() + VelleNixFileFormat.Extension));
                        File.Delete(data);
                    }

                    // The files just rewritten are removed from `files`, so the combining loop
                    // below handles only the remaining selected files.
                    files = files.Where(
                        f => !f.EndsWith(VelleNixFileFormat.Extension, StringComparison.InvariantCultureIgnoreCase))
                        .ToArray();
                }

                // One path is pushed per selected file and popped in the loop below, so that loop
                // runs once for each file.
                var addedFiles = new Stack<string>();
                for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
                {
                    var workingFileName = files[fileIndex];
                    var workingFile = new FileInfo(workingFileName);

                    List<MemoryStream> toCombine = new List<MemoryStream>();

                    List<string> fileList = new List<string>();
                    // Follows the chain from `NextFile` until a file does not exist. Each file's
                    // sections are concatenated into one memory stream per file, in chain order.
                    while (workingFile.Exists)
                    {
                        fileList.Add(workingFile.FullName);
                        toCombine.Add(new MemoryStream());

                        using (var fs = new FileStream(workingFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            var ss = VelleNixFileFormat.ParseStreams(new StreamReader(fs));
                            foreach (var name in ss.Keys)
                                ss[name].CopyTo(toCombine.Last());
                        }

                        workingFile = VelleNixFileFormat.NextFile(workingFile);
                    }

                    LORRIRIA.Definitions.MTDevices.LoadDevices(fileList.ToArray(), false); //load the already exported device

                    // Folds every later stream into `toCombine[0]`, pairwise, using the first
                    // loaded device. Example: three chained files give A+B, then (A+B)+C.
                    for (int i = 1; i < toCombine.Count; i++)
                    {
                        toCombine[0] = LORRIRIA.Definitions.MTDevices.LoadedDevices.First().CombineFile(toCombine[0], toCombine[i], MTReportAppSettings.CultureInfo);
                    }

                    var newName = workingFileName; //this will cause the already exported file to be overwritten when the exported file is saved.  This is done to save HD space

                    string exportFile = VelleNixFileFormat.ExportLocation + Path.GetFileNameWithoutExtension(newName) + ".csv";
                    // Example: if the CSV named after `log` already exists in the export location,
                    // the name becomes `log^`, then `log^^`, and so on until the CSV name is free.
                    // The data file's own extension is kept.
                    while (File.Exists(exportFile)) //for consistency - if the file already exists and this is the first pass through the for loop (the first file was exported), do not overwrite the current file and rename the file
                    {
                        newName = Path.Combine(Path.GetDirectoryName(newName), Path.GetFileNameWithoutExtension(newName) + "^" + Path.GetExtension(newName));
                        exportFile = VelleNixFileFormat.ExportLocation + Path.GetFileNameWithoutExtension(newName) + ".csv";
                    }

                    // `exportFilename` is the path that `SaveData` returns for the saved CSV
                    // output.
                    var exportFilename = LORRIRIA.Definitions.MTDevices.LoadedDevices.First().SaveData(toCombine[0], maxRows); //if the concatenated dataset is larger than Excel, the file will be split a header row(s) will be re-added - thus, there needs to be a list of filenames

                    addedFiles.Push(newName); //this will allow the original file to be copied back into the folder once the CSV file is exported

                    while (addedFiles.Any())
                    {
                        // Copies the exported CSV into the mapped folder, overwriting any file of
                        // that name, then moves the export aside under a `.bak` name.
                        File.Copy(exportFilename, Path.Combine(LORRIRIA.Helpers.MappedDevice.MappedPath, Path.GetFileName(exportFilename)), true);
                        File.Move(exportFilename, exportFilename + Path.GetExtension(newName) + ".bak"); //rename the flat file to the EZD.bak file

                        // Overwrites that copy in the mapped folder with the file at the popped
                        // path, keeping the exported file's name. The `.bak` export is then
                        // deleted.
                        File.Copy(addedFiles.Pop(), Path.Combine(LORRIRIA.Helpers.MappedDevice.MappedPath, Path.GetFileName(exportFilename)), true);

                        File.Delete(exportFilename + Path.GetExtension(newName) + ".bak");

                        exportFilename = Path.Combine(Path.GetDirectoryName(exportFilename), Path.GetFileNameWithoutExtension(exportFilename) + "^" + Path.GetExtension(exportFilename));
                    }
                }
            };

            // Cancellation is off and progress is indeterminate. The worker's steps report no
            // count, and the dialog stays until the delegate returns.
            var exportProgress = new ProgressDialog(LORRIRIA.Properties.OptionsRes.Exporting, false)
            {
                Owner = Application.Current.MainWindow,
                SupportsCancellation = false,
                CancelText = Properties.Resources.Cancel,
                IsIndeterminate = true,
            };

            if (c.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                files = c.FileNames;
                exportProgress.RunWorkerThreadShowDialog(new DoWorkEventHandler(exportThread), null);
            }
        }

        /// <summary>
        /// The work runs on a background worker. When it finishes, the export folder is opened, or
        /// the error message is shown if the work threw.
        /// </summary>
        private void MemoryDump_Click(object sender, ExecuteRoutedEventArgs e)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += delegate(object source, DoWorkEventArgs args) {
             

            var exportFile = VelleNixFileFormat.ExportLocation + "memdump-" + DateTime.Now.ToString("MM-dd-yyyy") + ".csv";

            // The file name carries the date plus an am or pm tag. This gives at most two dump
            // files per day, and a later dump in the same half-day appends to that file.
            var hour = DateTime.Now.Hour;
            if (hour < 12)
            {
                exportFile = VelleNixFileFormat.ExportLocation + "memdump-am-" + DateTime.Now.ToString("MM-dd-yyyy") + ".csv";
            }
            else
            {
                exportFile = VelleNixFileFormat.ExportLocation + "memdump-pm-" + DateTime.Now.ToString("MM-dd-yyyy") + ".csv";
            }

            // The header is saved before any device line. The writer below then appends, one line
            // per device.
            CSVFileFormat.MemoryDumpCSVHeader.Save(exportFile);

            // Every acquirer is asked for its devices, so the dump covers all reachable devices,
            // in acquirer order.
            var devices = LORRIRIA.Definitions.MTDevices.Acquirers.SelectMany(v => v.Acquire(null)).ToList();

            List<string> array = devices.Select(device => device.RetrieveMemory(false)).ToList();

            using (var streamWriter = new StreamWriter(exportFile, true))
            {
                for (int i = 0; i < array.Count(); i++)
                {
                    streamWriter.WriteLine(array[i]);
                }
            }
            };

            worker.RunWorkerCompleted += delegate(Object source, RunWorkerCompletedEventArgs args)
            {
                if (args.Error != null)
                {
                    System.Windows.MessageBox.Show(args.Error.Message);
                }
                else
                {
                    Process.Start(VelleNixFileFormat.ExportLocation); 
                }
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Any failure, including a bad hex byte or an error creating the virtual device, is caught
        /// and reported with its inner message.
        /// </summary>
        private void DeviceParser_Click(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                var parseDialog = new ErrorDeviceParseDialog() { Owner = this };
                var vm = new ErrorDeviceParseVM(new ViewService(parseDialog));
                parseDialog.DataContext = vm;
                if (parseDialog.ShowDialog().GetValueOrDefault())
                {
                    //parse into Types and Addresses
                    Regex r = new Regex(@"^((0x)?([A-Fa-f0-9]){2})(\s((0x)?([A-Fa-f0-9]){2}))*$");
                    var stuff = new List<byte>();

                    foreach (var line in vm.ReportText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) // Device Properties' Copy joins its two lines with a bare line feed
                    {
                        if (r.IsMatch(line))
                        {
                            var splitOnSpaces = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string s in splitOnSpaces)
                            {
                                stuff.Add(Convert.ToByte(s.Trim(), 16)); // takes the "0x" form the pattern allows
                            }
                        }
                    }

                    if (stuff.Count == 0)
                    {
                        System.Windows.MessageBox.Show("No addresses available", "Device Parser");
                        return;
                    }

                    // More than 271 bytes splits off 16 leading type bytes, otherwise 4. Example:
                    // 280 bytes gives 16 types and 264 addresses, while 100 bytes gives 4 types
                    // and 96 addresses.
                    int divider = stuff.Count > 271 ? 16 : 4;

                    var types = stuff.Take(divider).ToArray();
                    var addresses = stuff.Skip(divider).ToArray();

                    // The bytes build a virtual device whose properties dialog is shown modally.
                    var dialog = new DevicePropertiesDialog(VelleNix.Device.CreateVirtualDevice(types, addresses)) { Owner = this };
                    dialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(string.Format(LORRIRIA.Properties.OptionsRes.CannotCreateDeviceFromAddresses, ex.GetInnerMessage()), "Convert Device");
            }
        }

        /// <summary>
        /// Only a selected `PR140` opens the dialog. Any other selection, or none, returns at once.
        /// </summary>
        private void PressureCoefficients_Click(object sender, RoutedEventArgs e)
        {
            VelleNix.PR140 device = lstDevices.SelectedItem as VelleNix.PR140;

            if (device == null)
                return;

            PressureCoefficientsDialog dialog = new PressureCoefficientsDialog();

            dialog.Owner = this;

            ViewService vs = new ViewService(dialog);

            var psvm = new PressureCoefficientsVM(vs);

            dialog.DataContext = psvm;

            // Copies the device's coefficients into the view model by index, so the view model
            // must hold at least as many entries as the device.
            for (int i = 0; i < device.LinearisationCoefficients.Count; i++)
            {
                psvm.Coefficients[i].Value = device.LinearisationCoefficients[i];
            }

            // Coefficients are written only if the dialog is accepted and the user also confirms
            // the calibration warning.
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                var result = MessageBox.Show(
                    Properties.Resources.SoftwareCalibrationWarning,
                    Properties.Resources.SaveCoefficientsTitle,
                    MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    var progress = new ProgressDialog(Properties.Resources.SavingCoefficientsMessage, true)
                        {
                            Owner = Application.Current.MainWindow,
                            Title = Properties.Resources.SaveCoefficientsTitle,
                            IsIndeterminate = true,
                        };

                    progress.RunWorkerThreadShowDialog(delegate
                    {
                        // On the worker, the device's list is replaced with the edited values in
                        // view model order, before `WritePressureCoefficients` sends them.
                        device.LinearisationCoefficients.Clear();

                        foreach (var coeff in psvm.Coefficients)
                            device.LinearisationCoefficients.Add(coeff.Value);

                        WritePressureCoefficients(device, psvm);
                    });
                }
            }
        }
    }
}
