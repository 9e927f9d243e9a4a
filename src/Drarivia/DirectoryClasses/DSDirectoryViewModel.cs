/*
 * Presents one dataset folder in a tree of folders, with commands that act on the datasets the
 * user has selected in it. InitializeCommandsInternal builds the folder menu entry and the
 * per-dataset commands into _childCommands, which Datasets later hands to each
 * DatasetPreviewViewModel, so it must run before Datasets is first read. Datasets loads the
 * folder's entities once, wraps them in preview models and then follows the entity collection's
 * AssociationChanged events to keep the list in step. The open, report, move and delete commands
 * all read SelectedSets. Any command that changes datasets is disabled while one of them is held
 * by RealtimeAlarming.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using MTControls.Helpers;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Security;
using Drarivia;
using RelayCommand = MTControls.Helpers.RelayCommand;

namespace LORRIRIA.DirectoryClasses
{
    public class DSDirectoryViewModel : DBDirectoryViewModel
    {
        CommandViewModel _openDatasetsCommand;
        CommandViewModel _deleteDatasetsCommand;

        /// <summary>
        /// Shared by every preview model built in Datasets and Datasets_AssociationChanged, so each
        /// dataset row shows the same command set.
        /// </summary>
        protected CommandsViewModel _childCommands;

        /// <summary>
        /// Built lazily by Datasets; null until that getter first runs, and afterwards changed only
        /// by the AssociationChanged handler.
        /// </summary>
        private ObservableCollection<DatasetPreviewViewModel> _sets;

        ObservableCollection<DatasetPreviewViewModel> _SelectedSets = new ObservableCollection<DatasetPreviewViewModel>();

        #region Constructor

        public DSDirectoryViewModel(DSDirectory directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        #endregion //Constructor
        #region Command Initialization

        protected override void InitializeCommandsInternal()
        {
            // The base menu items must exist before this adds its own, so the folder entry is
            // appended after them.
            base.InitializeCommandsInternal();

            _menuItems.Add(null);

            #region DeleteFolder

            CommandViewModel deleteFolder = new CommandViewModel(new RelayCommand(nullObj => MTDB.MoveDSFolderToRecycle(Directory), DeleteFolder_CanExecute), Properties.Resources.DeleteFolder);
            deleteFolder.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.DeleteFolder, TraceChartLocalizeKeyForUOM.ToolTip);

            _menuItems.Add(deleteFolder);

            #endregion //DeleteFolder

            #region Center Content

            OpenDatasetsCommand = new CommandViewModel(new RelayCommand(OnOpen, CanOpen), Properties.Resources.Open);
            OpenDatasetsCommand.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.Open, TraceChartLocalizeKeyForUOM.ToolTip);

            CommandViewModel moveDataset = new CommandViewModel(new RelayCommand(val => MoveDatasets(SelectedSets.ToArray()), Move_CanExecute), Properties.Resources.MoveToFolder);
            moveDataset.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.Moveto, TraceChartLocalizeKeyForUOM.ToolTip);

            OpenReportsCommandViewModel openInNewReport = new OpenReportsCommandViewModel(val => AddSetToReport(val));
            openInNewReport.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.AddtoNewReport, TraceChartLocalizeKeyForUOM.ToolTip);

            CommandViewModel openGraphDataset = new CommandViewModel(new RelayCommand(val => OpenDatasets(ReportType.Graph, SelectedSets.ToArray()),
                        CanOpen), Properties.Resources.Graph);
            openGraphDataset.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.Graph, TraceChartLocalizeKeyForUOM.ToolTip);

            CommandViewModel gridDataset = new CommandViewModel(new RelayCommand(val => OpenDatasets(ReportType.Grid, SelectedSets.ToArray()),
              CanOpen), Properties.Resources.DataTable);
            gridDataset.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.Grid, TraceChartLocalizeKeyForUOM.ToolTip);

            CommandViewModel statsDataset = new CommandViewModel(new RelayCommand(val => OpenDatasets(ReportType.Stats, SelectedSets.ToArray()),
               CanOpen), Properties.Resources.StatisticsView);

            statsDataset.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.Statistics, TraceChartLocalizeKeyForUOM.ToolTip);

            CommandViewModel newReport = new CommandViewModel(new RelayCommand(a => { }, CanOpen), Properties.Resources.AddToNewReport, new[] { openGraphDataset, gridDataset, statsDataset });
            newReport.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.NewReport, TraceChartLocalizeKeyForUOM.ToolTip);

            // Reading DeleteDatasetsCommand here creates that command through its lazy getter if
            // it does not exist yet.
            _childCommands = new CommandsViewModel(OpenDatasetsCommand, openInNewReport, newReport, null, moveDataset, null, DeleteDatasetsCommand);

            #endregion //Center Content
        }

        /// <summary>
        /// The dataset of a repository key: the one in memory, or else loaded from the repository.
        /// </summary>
        private static VelleNix.Dataset FetchDataset(long datasetID)
        {
            // A dataset already in memory wins; otherwise the cache's GetOrAdd calls
            // MTDB.GetDatasetByID only when the key is not cached yet.
            return VelleNix.Dataset.Fetch(datasetID) ?? Server.DataServer.DataCache.Dataset.GetOrAdd(datasetID, () => MTDB.GetDatasetByID(datasetID));
        }

        private void OnOpen(object sender)
        {
            OpenDatasets(ReportType.Graph, SelectedSets.ToArray());
        }

        private void OnDelete(object sender)
        {
            var isRecycleView = Directory is DSRecycleDirectory;
            // The flag tells the confirmation whether these datasets are shown from the recycle
            // folder.
            LORRIRIA.Helper_Classes.UIResponseHelpers.ConfirmDatasetDelete(SelectedSets.Select(a=>a.Dataset).ToArray(), isRecycleView);
        }

        private bool CanDelete(object sender)
        {
            // A dataset is locked when its database key matches a realtime dataset's key. For
            // example, with IDs 5 and 7 selected and a realtime key of 7, this returns false.
            return !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets)
                && this.SelectedSets.Count > 0 && this.SelectedSets.All(a => !RealtimeAlarming.RealtimeDatasets.Any(ds => ((IHaveDatabaseKey)ds.Dataset).DatabaseKey == a.Dataset.DatasetID));
        }

        private bool DeleteFolder_CanExecute(object sender)
        {
            // Checks every dataset in the folder, not only the selected ones, and reading Datasets
            // may load the folder first. An empty folder passes the All test.
            return !this._directory.IsReadOnly && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets)
                 && Datasets.All(a => !RealtimeAlarming.RealtimeDatasets.Any(ds => ((IHaveDatabaseKey)ds.Dataset).DatabaseKey == a.Dataset.DatasetID));
        }

        /// <summary>
        /// Also gates the graph, grid, stats and new-report commands, so an override changes all of
        /// them together.
        /// </summary>
        protected virtual bool CanOpen(object sender)
        {
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired;
        }
        #endregion //Command Initialization

        #region Methods

        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            // Recycle folders get their own view model. Any other child goes through an as-cast,
            // which yields a null directory if the child is not a DSDirectory.
            if (child is DSRecycleDirectory)
            {
                DSRecycleDirectory recycle = child as DSRecycleDirectory;

                return new DSRecycleDirectoryViewModel(recycle, this);
            }

            return new DSDirectoryViewModel(child as DSDirectory, this);
        }

        #endregion //Methods

        #region Properties

        public CommandViewModel OpenDatasetsCommand
        {
            get { return _openDatasetsCommand; }
            private set { _openDatasetsCommand = value; }
        }

        public CommandViewModel DeleteDatasetsCommand
        {
            get
            {
                // Created on first read, so InitializeCommandsInternal and any binding share one
                // instance.
                if (_deleteDatasetsCommand == null)
                {
                    _deleteDatasetsCommand =
                        new CommandViewModel(new RelayCommand(OnDelete, CanDelete), Properties.Resources.Delete);

                    _deleteDatasetsCommand.BindLocalizedStringToObject(TraceChartLocalizeKeyForUOM.Delete, TraceChartLocalizeKeyForUOM.ToolTip);
                }

                return _deleteDatasetsCommand;
            }
        }

        public ObservableCollection<DatasetPreviewViewModel> SelectedSets
        {
            get
            {
                return _SelectedSets;
            }
            set
            {
                // Setting the same instance raises no change notification.
                if (value == _SelectedSets)
                {
                    return;
                }

                this._SelectedSets = value;

                this.OnPropertyChanged("SelectedSets");
            }
        }

        /// <summary>
        /// Hides the base property; the as-cast gives null when the underlying directory is not a
        /// DSDirectory.
        /// </summary>
        public new DSDirectory Directory
        {
            get
            {
                return _directory as DSDirectory;
            }
        }

        public virtual ReadOnlyObservableCollection<DatasetPreviewViewModel> Datasets
        {
            get
            {
                // The folder is populated and the event subscribed only on the first read, which
                // keeps the handler from being attached twice.
                if (null == _sets)
                {
                    if (global::LORRIRIA.MTDB.CanLoadDatasets(Directory))
                    {
                        MTDB.PopulateFolder(_directory);
                    }
                    _sets = new ObservableCollection<DatasetPreviewViewModel>(Directory.Datasets.Select(val => new DatasetPreviewViewModel(val, _childCommands)).ToList());
                    Directory.Datasets.AssociationChanged += Datasets_AssociationChanged;
                }

                // Each read returns a new read-only wrapper over the same _sets, so changes to
                // _sets show through every wrapper handed out.
                return new ReadOnlyObservableCollection<DatasetPreviewViewModel>(_sets);
            }
        }

        #endregion //Properties

        #region Events

        internal void ReloadDatasets()
        {
            if (Directory != null && Directory.Datasets != null)
            {
                // Raises notifications for IsReadOnly and IsEmptyOrRecycleView because the
                // refreshed entities can change what those report.
                MTDB.RefreshObjects(Directory.Datasets);
                OnPropertyChanged("IsReadOnly");
                OnPropertyChanged("IsEmptyOrRecycleView");
            }
        }

        /// <summary>
        /// Matches the in-memory dataset to a preview by its database key; if no preview in this
        /// folder matches, nothing is refreshed.
        /// </summary>
        internal void RefreshDataset(VelleNix.Dataset dataset)
        {
            IHaveDatabaseKey key = dataset;
            var model = Datasets.FirstOrDefault(a => a.Dataset.DatasetID == key.DatabaseKey);
            if (model == null)
            {
                return;
            }

            MTDB.RefreshObjects(new[] { model.Dataset });
        }

        private void Datasets_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    // The preview is built on the calling thread, but only the dispatched action
                    // adds it to _sets.
                    var newDS = new DatasetPreviewViewModel(e.Element as LORRIRIA.Database.Dataset, _childCommands);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => _sets.Add(newDS))); // a download stores it holding the repository's lock, which the window's thread may be waiting for
                    // Expands the folder so the new dataset is visible.
                    IsExpanded = true;
                    break;
                case CollectionChangeAction.Remove:
                    // Finds the preview by the removed entity reference, on the dispatcher like
                    // the add.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => _sets.Remove(_sets.First(a => a.Dataset == e.Element as LORRIRIA.Database.Dataset))));
                    break;
                case CollectionChangeAction.Refresh:
                    break;
            }
            // Raised after every action, Refresh included, so bindings that depend on the
            // selection are asked to read it again.
            OnPropertyChanged("SelectedSets");
        }

        #endregion

        #region CommandMethods

        #region Add Datasets To Report
        private void AddSetToReport(object objReport)
        {
            // A command argument that is not an MTReport falls back to the main window's current
            // report; if that is also null, nothing happens.
            MTReport report = objReport as MTReport;
            if (null == report)
            {
                report = (System.Windows.Application.Current.MainWindow as MainWindow).CurrentReport;
            }
            if (null != report)
            {
                List<UnitType> uom = new List<UnitType>();

                foreach (var dsPreview in this.SelectedSets)
                {
                    try
                    {
                        var dataset = FetchDataset(dsPreview.Dataset.DatasetID);

                        // Collects each sensor unit type that no view in the report uses yet. For
                        // example, if the channels measure temperature and humidity and the report
                        // already has a temperature view, only humidity is added.
                        var units = dataset.Device.Channels.Select(a => a.SensorUnit)
                        .Where(u => !report.Children.Any(v => v.ViewBaseUnit.Type == u.Type));

                        if (units.Any())
                        {
                            uom.AddRange(units.Select(a => a.Type));
                        }

                        // An ArgumentException for one dataset is swallowed, so the remaining
                        // selected datasets are still added.
                        report.AddDataset(dataset.PrepareForDisplay());
                    }
                    catch (ArgumentException)
                    { }
                }

                var graph = report as MTGraph;

                if (null != graph)
                {
                    // Zooms to all data first, then autoscales only the axes for unit types that
                    // were new to the report.
                    graph.ZoomAll();

                    foreach (var u in uom)
                    {
                        graph.AutoscaleAxisOfType(u);
                    }
                }
            }
        }
        #endregion //Add Datasets To Report

        #region MoveDataset

        private void MoveDatasets(IEnumerable<DatasetPreviewViewModel> models)
        {
            TreeViewSelectWindow window = new TreeViewSelectWindow(true, false);
            bool? result = window.ShowDialog();

            // Only an explicit true from the dialog moves; a false or null result leaves the
            // datasets where they are.
            if (result.HasValue && result.Value)
            {
                // The destination folder's CopyObjectsHere performs the move into that folder.
                window.SelectedDirectory.CopyObjectsHere(models);
            }
        }

        protected virtual bool Move_CanExecute(object obj)
        {
            return !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets)
                && this.SelectedSets.Count > 0 && this.SelectedSets.All(a => !RealtimeAlarming.RealtimeDatasets.Any(ds => ((IHaveDatabaseKey)ds.Dataset).DatabaseKey == a.Dataset.DatasetID));
        }

        #endregion //MoveDataset

        #region OpenDatasets

        private void OpenDatasets(ReportType reportType, IEnumerable<DatasetPreviewViewModel> models)
        {
            Helpers.DisplayLoadingScreen(() =>
            {

                MainWindow window = System.Windows.Application.Current.MainWindow as MainWindow;
                try
                {
                    // Every selected dataset is fetched before the report is created, so one
                    // failed fetch stops the whole report and only logs the error.
                    window.CreateAndDisplayReportFromDatasets(reportType, models.Select(a => FetchDataset(a.Dataset.DatasetID)).ToList());
                }
                catch (Exception exc)
                {
                    window.AppendLogError(new MTError(Properties.Resources.UnableToLoadDataset, exc, null, exc.Message));
                }
            });
        }

        #endregion //OpenDatasets

        #endregion //CommandMethods

        #region Drag-Drop

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            // Requires every dataset in the given folder to be free of realtime alarming, as well
            // as the same trial and permission checks used for delete and move.
            return base.CanCopyHere(folder) && !Secure.IsTrialExpired
                && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) && folder is DSDirectoryViewModel
                && ((folder as DSDirectoryViewModel).Datasets.All(a =>
                            !RealtimeAlarming.RealtimeDatasets.Any(ds => ((IHaveDatabaseKey)ds.Dataset).DatabaseKey == a.Dataset.DatasetID)));
        }

        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            // Items that are not DatasetPreviewViewModel are ignored, and each remaining dataset
            // is moved into this folder.
            foreach (var set in (from a in o
                                 where a is DatasetPreviewViewModel
                                 select a as DatasetPreviewViewModel))
            {
                MTDB.MoveDataset(set.Dataset, this.Directory);
            }
        }

        #endregion //Drag-Drop
    }
}
