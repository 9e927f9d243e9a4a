/*
 * Builds reports from each device's downloaded dataset and stores them in the database, in a file
 * folder, or in both, as one step of a workflow. The chosen report kinds and save targets are kept
 * as two flag fields. The boolean properties read and write these flags, and each setter rebuilds
 * a localized summary through UpdateDescription before raising a change notification.
 * GetObjectData writes the flags, the file path and the database folder under fixed keys, and the
 * serialization constructor reads them back under the same keys. Execute collects every device's
 * dataset first, then creates, saves and disposes the reports inside one task started on the UI
 * task factory, and blocks until that task ends.
 */
using VelleNix;
using LORRIRIA.Database;
using static LORRIRIA.Extensions;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using WPFLocalizeExtension.Engine;
using Dataset = VelleNix.Dataset;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    /// <summary>
    /// Action that defines creating reports and how to save them.
    /// </summary>
    [Serializable]
    public partial class CreateReportWorkFlowAction : WorkFlowAction
    {
        /// <summary>
        /// Keys shared by GetObjectData and the serialization constructor, so renaming one stops
        /// stored actions from restoring that value. The FilePath and DatabaseFolder keys also
        /// serve as property-change names.
        /// </summary>
        private const string SaveLocationsPropertyString = "SaveLocations";
        private const string ReportTypesPropertyString = "ReportTypes";
        private const string FilePathPropertyString = "FilePath";
        private const string DatabaseFolderPropertyString = "DatabaseFolder";

        /// <summary>
        /// Bit flags for which reports to build. Zero means none is chosen, which UpdateDescription
        /// and IsValid both treat as an invalid action.
        /// </summary>
        private ReportCreationTypes _reportCreationTypes;
        /// <summary>
        /// Bit flags for where to save. File and Database may both be set, and the combination
        /// chooses the description format and the save passes in Execute.
        /// </summary>
        private ReportSaveLocations _reportSaveLocations;
        /// <summary>
        /// Cached summary text. The Description getter rebuilds it whenever it is null or
        /// whitespace.
        /// </summary>
        private string _description;
        private string _filePath;
        private string _databaseFolder;

        /// <summary>
        /// Walks every stored entry and matches it by key, so unknown keys are ignored and absent
        /// keys leave fields at their defaults. FilePath and DatabaseFolder are set through their
        /// setters, which also rebuild the description and raise notifications. The two flag fields
        /// are assigned directly.
        /// </summary>
        private CreateReportWorkFlowAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;

                switch (entry.Name)
                {
                    case SaveLocationsPropertyString:
                        _reportSaveLocations = (ReportSaveLocations)info.GetValue(entry.Name, typeof(ReportSaveLocations));
                        break;
                    case ReportTypesPropertyString:
                        _reportCreationTypes = (ReportCreationTypes)info.GetValue(entry.Name, typeof(ReportCreationTypes));
                        break;
                    case FilePathPropertyString:
                        FilePath = info.GetString(entry.Name);
                        break;
                    case DatabaseFolderPropertyString:
                        DatabaseFolder = info.GetString(entry.Name);
                        break;
                }
            }
        }

        #region Overrides

        /// <summary>
        /// Action Name
        /// </summary>
        public override string Name
        {
            get
            {
                return WorkflowsRes.ReportsActionName;
            }
        }

        /// <summary>
        /// Get a summary about this action.
        /// </summary>
        public string Description
        {
            get
            {
                // Built on first read, so an instance restored from serialized data, whose flags
                // bypassed the setters, still produces a summary.
                if (string.IsNullOrWhiteSpace(_description))
                {
                    UpdateDescription();
                }
                return _description;
            }
            private set
            {
                // Equal text is ignored, so repeated UpdateDescription calls that produce the same
                // string raise no notification.
                if (object.Equals(_description, value))
                {
                    return;
                }

                _description = value;
                OnPropertyChanged(DescriptionPropertyName);
            }
        }

        /// <summary>
        /// Controls whether to save a generated report to file.
        /// </summary>
        public bool SaveToFile
        {
            get
            {
                // True whenever the File bit is set, whether or not the Database bit is also set.
                return (_reportSaveLocations & ReportSaveLocations.File) == ReportSaveLocations.File;
            }
            set
            {
                // The result of SetFlag replaces the field, and only then is the summary rebuilt
                // and listeners notified. The same order is used by the other flag setters.
                _reportSaveLocations = _reportSaveLocations.SetFlag(ReportSaveLocations.File, value);
                UpdateDescription();
                OnPropertyChanged("SaveToFile");
            }
        }

        /// <summary>
        /// Controls whether to save a generated report to the database.
        /// </summary>
        public bool SaveToDatabase
        {
            get
            {
                return (_reportSaveLocations & ReportSaveLocations.Database) == ReportSaveLocations.Database;
            }
            set
            {
                _reportSaveLocations = _reportSaveLocations.SetFlag(ReportSaveLocations.Database, value);
                UpdateDescription();
                OnPropertyChanged("SaveToDatabase");
            }
        }

        /// <summary>
        /// Controls whether to create an MTGraph.
        /// </summary>
        public bool CreateGraph
        {
            get
            {
                return (_reportCreationTypes & ReportCreationTypes.Graph) == ReportCreationTypes.Graph;
            }
            set
            {
                _reportCreationTypes = _reportCreationTypes.SetFlag(ReportCreationTypes.Graph, value);
                UpdateDescription();
                OnPropertyChanged("CreateGraph");
            }
        }

        /// <summary>
        /// Controls whether to create an MTGrid.
        /// </summary>
        public bool CreateDataTable
        {
            get
            {
                return (_reportCreationTypes & ReportCreationTypes.Grid) == ReportCreationTypes.Grid;
            }
            set
            {
                _reportCreationTypes = _reportCreationTypes.SetFlag(ReportCreationTypes.Grid, value);
                UpdateDescription();
                OnPropertyChanged("CreateDataTable");
            }
        }

        /// <summary>
        /// Controls whether to create an MTStatisticsView.
        /// </summary>
        public bool CreateStatistics
        {
            get
            {
                return (_reportCreationTypes & ReportCreationTypes.Statistics) == ReportCreationTypes.Statistics;
            }
            set
            {
                _reportCreationTypes = _reportCreationTypes.SetFlag(ReportCreationTypes.Statistics, value);
                UpdateDescription();
                OnPropertyChanged("CreateStatistics");
            }
        }

        /// <summary>
        /// The location to save a report.
        /// </summary>
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                if (object.Equals(_filePath, value))
                {
                    return;
                }

                _filePath = value;
                UpdateDescription();
                OnPropertyChanged(FilePathPropertyString);
            }
        }

        /// <summary>
        /// The database directory to save a report.  Null if main folder.
        /// </summary>
        public string DatabaseFolder
        {
            get
            {
                return _databaseFolder;
            }
            set
            {
                if (object.Equals(_databaseFolder, value))
                {
                    return;
                }

                _databaseFolder = value;
                UpdateDescription();
                OnPropertyChanged(DatabaseFolderPropertyString);
            }
        }

        /// <summary>
        /// Updates the UI description
        /// </summary>
        private void UpdateDescription()
        {
            // If either flag set is empty, the description becomes the invalid-action text and no
            // type list is built.
            if (_reportCreationTypes == 0 || _reportSaveLocations == 0)
            {
                Description = WorkflowsRes.ReportsActionInvalidDesc;
                return;
            }

            // Localized type words are collected in a fixed order: graph, then data table, then
            // statistics.
            List<string> types = new List<string>();

            if ((_reportCreationTypes & ReportCreationTypes.Graph) == ReportCreationTypes.Graph) { types.Add(WorkflowsRes.GraphLowercase); }
            if ((_reportCreationTypes & ReportCreationTypes.Grid) == ReportCreationTypes.Grid) { types.Add(WorkflowsRes.DataTableLowercase); }
            if ((_reportCreationTypes & ReportCreationTypes.Statistics) == ReportCreationTypes.Statistics) { types.Add(WorkflowsRes.StatisticsViewLowercase); }

            // The separator is the localization culture's list separator followed by a space. For
            // example, with "," and both Graph and Statistics chosen, the list reads "graph,
            // statistics" in the localized words.
            string listSeperator = string.Format(CultureInfo.CurrentUICulture, "{0} ", LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator);
            string typeString = string.Join(listSeperator, types);

            string format = string.Empty;

            // Each non-zero combination of the two save flags picks its own format string.
            // Database alone, File alone and both together each have a separate case.
            switch (_reportSaveLocations)
            {
                case ReportSaveLocations.Database:
                    format = WorkflowsRes.ReportsActionSaveDBFormat;
                    break;
                case ReportSaveLocations.File:
                    format = WorkflowsRes.ReportsActionSaveFileFormat;
                    break;
                case ReportSaveLocations.Database | ReportSaveLocations.File:
                    format = WorkflowsRes.ReportsActionSaveDBAndFileFormat;
                    break;
            }

            // The chosen format receives the joined type list as its argument.
            Description = string.Format(format, typeString);
        }

        /// <summary>
        /// Returns true if this is a valid action.
        /// </summary>
        /// <returns>True if valid, false if not</returns>
        /// <seealso cref="WorkFlowAction.IsValid"/>
        public override bool IsValid()
        {
            // A valid action needs at least one report type and at least one save target. The
            // check compares the flag values numerically against zero.
            bool returnVal = _reportSaveLocations > 0 && _reportCreationTypes > 0;
            if (this.SaveToFile)
            {
                // Saving to a file also requires a non-blank FilePath. Database saving adds no
                // extra condition here.
                returnVal &= !string.IsNullOrWhiteSpace(this.FilePath);
            }

            return returnVal;
        }

        /// <summary>
        /// Creates a new instance of the Report action with the same settings.
        /// </summary>
        /// <returns>New Cloned instance</returns>
        public override WorkFlowAction Clone()
        {
            // Settings are copied through the public setters, so each assignment rebuilds the new
            // instance's description as it goes.
            return new CreateReportWorkFlowAction()
            {
                SaveToFile = this.SaveToFile,
                SaveToDatabase = this.SaveToDatabase,
                CreateGraph = this.CreateGraph,
                CreateDataTable = this.CreateDataTable,
                CreateStatistics = this.CreateStatistics,
                DatabaseFolder = this.DatabaseFolder,
                FilePath = this.FilePath,
            };
        }

        #endregion Overrides

        #region ISerializable

        /// <summary>
        /// Adds the Report Action specific data to the serialization info object.
        /// </summary>
        /// <param name="info">Serialization Information.</param>
        /// <param name="context">Context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first. Then come the raw flag fields and the two paths, under
            // the same keys the serialization constructor matches.
            base.GetObjectData(info, context);
            info.AddValue(SaveLocationsPropertyString, this._reportSaveLocations);
            info.AddValue(ReportTypesPropertyString, this._reportCreationTypes);
            info.AddValue(FilePathPropertyString, this.FilePath);
            info.AddValue(DatabaseFolderPropertyString, this.DatabaseFolder);
        }

        #endregion ISerializable

        /// <summary>
        /// Performs the action creating reports for the device associated with the workflow.
        /// </summary>
        /// <param name="result">Workflow execution result.</param>
        public override void Execute(WorkFlowExecutionResult result)
        {
            // Datasets are gathered in the order of result.DistinctDevices, and the first one
            // becomes the main report's source.
            var datasets = new List<Dataset>();

            #region Get Datasets
            // Every device must yield a downloaded dataset. Devices without one are collected so
            // that a single exception can name all of them, and in that case no report is created.
            List<Device> failedDevices = new List<Device>();
            foreach (var device in result.DistinctDevices)
            {
                var dataset = MTDB.GetDownloadedDataFromDevice(device);
                if (dataset != null)
                {
                    datasets.Add(dataset);
                }
                else
                {
                    failedDevices.Add(device);
                }
            }

            if (failedDevices.Count > 0)
            {
                throw new DeviceWorkflowException(WorkflowsRes.UnableToFindDataset, failedDevices);
            }
            #endregion Get Datasets

            // Captured once for the audit messages and the file base name written inside the UI
            // task.
            string workflowName = result.WorkFlow.Name;

            var reports = new List<MTReport>();
            // Resolved before the UI task starts. A null folder later skips the database save pass
            // entirely.
            var dir = MTDB.GetReportFolder(this.DatabaseFolder);

            // Report creation, saving and disposal all run through the UI task factory. Wait
            // blocks the calling thread until the work finishes, and exceptions from inside the
            // task surface from Wait as an AggregateException.
            UITaskFactoryHelper.UIFactory.StartNew(() =>
            {
                // A naming setting of 1 is switched to 2 while the reports are built. The saved
                // value is put back once all reports exist.
                int namingMethod = Settings.Default.GraphTitleNamingMethod;
                if (namingMethod == 1)
                {
                    Settings.Default.GraphTitleNamingMethod = 2;
                }

                #region Create Reports

                // The first report created becomes the main report. Report kinds built after it
                // are derived from this report rather than from a dataset.
                MTReport mainReport = null;

                if (this.CreateGraph)
                {
                    // The graph is built from the first dataset only. Datasets from the other
                    // devices are added after all reports exist.
                    mainReport = new MTGraph(datasets.First());
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflowName, AuditTrailRes.GeneratedNewGraph));
                    reports.Add(mainReport);
                }

                if (this.CreateDataTable)
                {
                    // If a graph already exists, the data table is derived from it. Otherwise the
                    // data table is built from the first dataset and becomes the main report.
                    if (mainReport != null)
                    {
                        reports.Add(new MTGrid(mainReport));
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflowName, string.Format(AuditTrailRes.GeneratedNewDataTableFromReportFormat, mainReport.Title)));
                    }
                    else
                    {
                        mainReport = new MTGrid(datasets.First());
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflowName, AuditTrailRes.GeneratedNewDataTable));
                        reports.Add(mainReport);
                    }
                }

                if (this.CreateStatistics)
                {
                    // The statistics view follows the same rule. It is derived from whichever
                    // report came first, or else becomes the main report itself.
                    if (mainReport != null)
                    {
                        reports.Add(new MTStatisticsView(mainReport));
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflowName, string.Format(AuditTrailRes.GeneratedNewStatisticsViewFromReportFormat, mainReport.Title)));
                    }
                    else
                    {
                        mainReport = new MTStatisticsView(datasets.First());
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflowName, AuditTrailRes.GeneratedNewStatisticsView));
                        reports.Add(mainReport);
                    }
                }
                // The original naming setting is restored here, after every report has been
                // constructed.
                Settings.Default.GraphTitleNamingMethod = namingMethod;

                // The remaining datasets are added only to the main report. For example, three
                // devices give one dataset through the constructor and two through AddDataset.
                foreach (var dataset in datasets.Skip(1))
                {
                    mainReport.AddDataset(dataset);
                }

                // Graphs are zoomed only after every dataset has been added, so the zoom covers
                // all of the data.
                foreach (MTGraph graph in reports.OfType<MTGraph>())
                {
                    graph.ZoomAll();
                }

                // Database saving needs both the flag and a resolved report folder. Each report is
                // saved to that folder and logged.
                if (this.SaveToDatabase && dir != null)
                {
                    foreach (var report in reports)
                    {
                        report.Save(SaveDestination.Database, dir);
                        // The inner Format embeds the database-save format inside the workflow
                        // wrapper, and the outer Format then fills the report title into the
                        // combined text.
                        Secure.WriteToAuditTrail(string.Format(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflowName, AuditTrailRes.SavedReportToDBFormat), report.Title));
                    }
                }

                #endregion Create Reports

                #region Save To File

                if (this.SaveToFile)
                {
                    // The base name comes from the first dataset's download time and the workflow
                    // name. Every report in this run shares it.
                    string reportName = datasets.First().DownloadTime.ToFileFormatStyle(workflowName);
                    // The file name is the base name followed by an underscore and the report-kind
                    // suffix.
                    const string fileName = "{0}_{1}";

                    var directory = this.FilePath;

                    foreach (var report in reports)
                    {
                        string append = string.Empty;
                        // For example, a grid gets the name "<base>_Data Table" plus the
                        // lowercased file extension. A report type outside these three cases
                        // leaves the suffix empty, and that report is not written to a file.
                        switch (report.Type)
                        {
                            case ReportType.Graph:
                                append = "Graph";
                                break;
                            case ReportType.Grid:
                                append = "Data Table";
                                break;
                            case ReportType.Statistics:
                                append = "Statistics";
                                break;
                        }

                        if (!string.IsNullOrWhiteSpace(append))
                        {
                            string formattedName = string.Format(fileName, reportName, append);
                            // Each path is the FilePath folder combined with the formatted name,
                            // followed by the lowercased extension.
                            string path = Path.Combine(directory, formattedName) + VelleNixFileFormat.Extension.ToLower();

                            report.Save(path);

                            string auditMessage = string.Format(AuditTrailRes.SavedReportToFileFormat, report.Title, path);
                            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflowName, auditMessage));
                        }
                    }
                }
                #endregion Save To File

                // Reports are disposed inside the same UI task, after both save passes have
                // finished.
                foreach (var report in reports)
                {
                    report.Dispose();
                }
            }).Wait();
        }
    }
}
