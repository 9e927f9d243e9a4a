/*
 * Imports files, plus every file found under the given folders and their subfolders, into a
 * repository folder, and then lists what happened to each one. Import gathers the paths and runs
 * the import loop on a background worker behind a cancellable progress dialog. It reports progress
 * to that dialog and to the caller's handler, then calls completed and shows one line per
 * attempted file. ImportFile picks the import by file extension and catches every exception, so
 * one bad file never stops the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MTControls;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Security;

namespace LORRIRIA
{
    /// <summary>
    /// Imports report and dataset files dropped on the repository tree, then lists each file, or why it failed.
    /// </summary>
    public class ImportResultsDialog : Window
    {
        private ImportResultsDialog(IEnumerable<string> results)
        {
            Title = Properties.Resources.FileImport;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The list shows the results in the order the files were tried; MaxHeight makes a long
            // list scroll instead of growing the window.
            Content = new ListBox { ItemsSource = results, MaxHeight = 400, MinWidth = 300, Margin = new Thickness(10) };
        }

        /// <summary>
        /// Imports the files and the files in the folders into the repository folder at the path (the top folder when empty).
        /// </summary>
        public static void Import(Window owner, IEnumerable<string> files, IEnumerable<string> folders, string destinationFolderPath, ProgressChangedEventHandler progressChanged, EventHandler completed)
        {
            // The folders are read here, before the worker starts, so a missing folder throws to
            // the caller instead of becoming a result line; the files passed directly come first.
            List<string> all = files.Concat(folders.SelectMany(f => Directory.EnumerateFiles(f, "*", SearchOption.AllDirectories))).ToList();
            var results = new List<string>();
            var progress = new ProgressDialog(Properties.Resources.ImportEllipsis, true) { Owner = owner, CancelText = Properties.Resources.Cancel, SupportsCancellation = true };
            progress.RunWorkerThreadShowDialog((s, e) =>
            {
                var worker = (BackgroundWorker)s;
                // Cancellation is checked before each file, so the file being imported still
                // finishes and the files after it get no result line.
                for (int i = 0; i < all.Count && !worker.CancellationPending; i++)
                {
                    progress.Report(all[i]);
                    results.Add(ImportFile(all[i], destinationFolderPath));
                    // Multiplying before dividing keeps the integer percent right, e.g. the second
                    // of three files gives 2 * 100 / 3 = 66.
                    var args = new ProgressChangedEventArgs((i + 1) * 100 / all.Count, all[i]);
                    worker.ReportProgress(args.ProgressPercentage);
                    // BeginInvoke queues the caller's handler on the owner's thread without making
                    // the worker wait for it.
                    owner.Dispatcher.BeginInvoke(progressChanged, owner, args);
                }
            });
            // Runs whether the loop finished or was cancelled.
            completed(owner, EventArgs.Empty);
            new ImportResultsDialog(results) { Owner = owner }.ShowDialog();
        }

        private static string ImportFile(string file, string folder)
        {
            try
            {
                // Path.GetExtension keeps the leading dot, and the comparison ignores case, as the
                // .csv check does.
                if (string.Equals(Path.GetExtension(file), ch.A(-1120481198), StringComparison.OrdinalIgnoreCase))
                {
                    var store = (DatasetAlarmsStore)SerializerHelper.DeserializeFromDB(File.ReadAllBytes(file));
                    // A null or empty folder path imports into the top folder.
                    MTDB.ImportDataset(store.GetNewDataset(), string.IsNullOrEmpty(folder) ? null : MTDB.GetDatasetFolder(folder));
                }
                else if (string.Equals(Path.GetExtension(file), ".csv", StringComparison.OrdinalIgnoreCase))
                {
                    // Unlike the other branches, the CSV import is given the folder path as it is.
                    MTDB.ImportCSV(new CSV(new VelleNix.Device(file).Download()), folder);
                }
                else
                {
                    // Invoke waits for the report to load, so an exception thrown inside comes
                    // back to the catch below.
                    Application.Current.Dispatcher.Invoke(() => // a report builds its views, which belong to the window thread
                    {
                        var report = VelleNixFileFormat.Load(file) as MTFFReport;
                        // A file that loads but is not a report is reported as an unrecognized
                        // format.
                        if (report == null)
                            throw new FileFormatException(new Uri(file), ExceptionsRes.UnrecognizedFileFormat);
                        MTDB.ImportReport(report.Report, string.IsNullOrEmpty(folder) ? null : MTDB.GetReportFolder(folder));
                        // The audit entry is written only after the import succeeded.
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SavedReportToDBFormat, report.Report.Title));
                    });
                }
                return file;
            }
            catch (Exception ex)
            {
                return string.Format(Properties.Resources.ErrorOpeningFileFormat, file, ex.GetInnerMessage());
            }
        }
    }
}
