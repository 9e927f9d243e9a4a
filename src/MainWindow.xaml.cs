using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.DocumentManagement;
using MTCommon.Extensions;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Units;
using LORRIRIA.Cloud;
using LORRIRIA.Definitions;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;
using LORRIRIA.WCF;

namespace LORRIRIA
{
    /// <summary>
    /// The main window: the device list, the repository tree, the report documents and the ribbon.
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        #region Fields

        /// <summary>The program's main window, for the static members.</summary>
        private static MainWindow current;
        private MTReport currentReport;
        private string titleBase;
        private DateTime startTime = DateTime.Now;
        private bool _isClosed;
        private bool logoutInProgress;
        private bool fastTimeout;
        private bool FilterMiWiMine;
        private int busyThreads;
        private bool oldModified;
        private Brush oldBackgroundColor;
        private readonly List<Color> oldLineColors = new List<Color>();
        private readonly object addRemoveLock = new object();
        private readonly object delayLock = new object();
        private ErrorDialog errorDlg;
        private TextWriter notificationsLogWriter;
        private System.Windows.Forms.NotifyIcon trayIcon;
        private InteropManager interopManager;
        private DirectoriesViewModel _directoryVM;
        private readonly RecentDocumentManager recentDocManager = new RecentDocumentManager();
        private readonly AcquirerSet am = new AcquirerSet();

        /// <summary>Raised when the user logs out.</summary>
        private EventHandler bjd;

        private readonly Dictionary<string, DateTime> _shownPopups = new Dictionary<string, DateTime>();
        private readonly Dictionary<MiWiDevice, DateTime> _offlineTimeoutDictionary = new Dictionary<MiWiDevice, DateTime>();
        private readonly AddManyObservableCollection<Device> _devicesToCloud = new AddManyObservableCollection<Device>();
        private readonly AddManyObservableCollection<Device> _devicesToUncloud = new AddManyObservableCollection<Device>();
        private readonly List<Tuple<Device, Timer>> delayStartTimers = new List<Tuple<Device, Timer>>();
        private readonly List<Timer> restartRealtimeList = new List<Timer>();
        private readonly List<Device> lstStopDateDevices = new List<Device>();
        private readonly List<VelleNix.ModelInformation.ModelData> alreadyWarnedModelbytes = new List<VelleNix.ModelInformation.ModelData>();
        private readonly List<Dictionary<Device, List<DeviceDownloadStatus>>> batchDownloadDeviceGroups = new List<Dictionary<Device, List<DeviceDownloadStatus>>>();
        private readonly List<List<Pair<Device, bool>>> wirelessBatchShowData = new List<List<Pair<Device, bool>>>();
        private readonly BlockingCollection<Tuple<Dataset, bool>> datasetImportQueue = new BlockingCollection<Tuple<Dataset, bool>>();
        private readonly BlockingCollection<Tuple<Device, IList<Device.ReadingValue>>> realtimeReadingsQueue = new BlockingCollection<Tuple<Device, IList<Device.ReadingValue>>>();
        private readonly ConcurrentQueue<Tuple<Device, IEnumerable<Device.ReadingValue>>> cloudReadingsUploadQueue = new ConcurrentQueue<Tuple<Device, IEnumerable<Device.ReadingValue>>>();
        private Timer cloudReadingsUploadTimer;
        private readonly MaintenanceLogBook _maintenanceLogList = new MaintenanceLogBook(Path.Combine(Preferences.PrefDir, "MaintenanceLog.xml"));

        #endregion

        #region Constructor and loading

        public MainWindow()
        {
            InitializeFile();
            InitializeComponent();
            current = this;
            titleBase = Title;
            TitleSuffix = string.Empty;
            ErrorsVM = new MTErrorsVM();
            ErrorsVM.Errors.CollectionChanged += (s, e) =>
            {
                foreach (MTError error in e.NewItems)
                    AppendLogError(error);
            };
            errorDlg = new ErrorDialog();
            Directory.CreateDirectory(Preferences.PrefDir);
            // each write goes to the end, also beside another copy of the program; errors come from several threads
            notificationsLogWriter = TextWriter.Synchronized(new StreamWriter(new FileStream(Path.Combine(Preferences.PrefDir, "Notifications.log"), FileMode.Append, System.Security.AccessControl.FileSystemRights.AppendData, FileShare.ReadWrite, 4096, FileOptions.None)) { AutoFlush = true });

            trayIcon = new System.Windows.Forms.NotifyIcon
            {
                Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly().Location),
                Text = Title
            };
            trayIcon.MouseDoubleClick += trayIcon_MouseDoubleClick;

            if (Settings.Default.WindowWidth > 0 && Settings.Default.WindowHeight > 0)
            {
                Width = Math.Min(Settings.Default.WindowWidth, SystemParameters.WorkArea.Width); // within the screen, whatever size was saved
                Height = Math.Min(Settings.Default.WindowHeight, SystemParameters.WorkArea.Height);
                WindowState = Settings.Default.WindowState;
            }
            if (Preferences.DeviceGridColumnInfo != null)
                lstDevices.ColumnInfo = Preferences.DeviceGridColumnInfo;

            RegisterNonUICommands();
            dockSite.AddHandler(System.Windows.Controls.Primitives.Selector.SelectedEvent, new RoutedEventHandler((s, e) =>
            {
                if (e.OriginalSource is ActiproSoftware.Windows.Controls.Docking.DocumentWindow) // shown by the keyboard or after the one beside it was closed
                    CurrentReport = (e.OriginalSource as ReportWindow)?.ReportItem;
            }), true); // the tab strip marks its tabs' selection handled
            dockSite.DocumentWindows.CollectionChanged += (s, e) =>
            {
                if (CurrentReport == null || !OpenReports.Contains(CurrentReport))
                    CurrentReport = dockSite.DocumentWindows.OfType<ReportWindow>().LastOrDefault(w => w.IsSelected)?.ReportItem; // one shown, when its group or a read-only tab made current by its menu was closed
            };
            bjd += (s, e) =>
            {
                Secure.LogoutCurrentUser();
                Hide();
                if (LogIn())
                    Show();
                else
                    Close();
            };
            Closed += (s, e) =>
            {
                StatisticsManager.UsageStats.UpdateRunTime(startTime);
                StatisticsManager.UsageStats.Post();
                StatisticsManager.UsageStats.Save();
                datasetImportQueue.CompleteAdding();
                realtimeReadingsQueue.CompleteAdding();
            };
        }

        /// <summary>
        /// Shows the login window when security is on; true once a user is logged in.
        /// </summary>
        internal static bool LogIn()
        {
            if (!Secure.IsEnabled)
                return true;
            // the first run sets up the administrator, who then logs in
            bool firstRun = !Secure.HasUsers;
            if (firstRun)
            {
                var setup = new AccountSetupDialog();
                if (setup.ShowDialog() != true)
                    return false;
                Secure.CreateAdministrator(setup.Password, setup.FirstName, setup.LastName, setup.Email);
            }
            return ShowLogin(new LoginWindow { IsAdminLogin = firstRun });
        }

        /// <summary>
        /// Shows a login window; true when it reported a successful log in or password check.
        /// </summary>
        private static bool ShowLogin(LoginWindow login)
        {
            bool succeeded = false;
            login.LoginSuccessful += (s, e) => succeeded = true;
            login.ShowDialog();
            while (!succeeded && login.IsVisible) // shown again after a declined password change
            {
                login.Hide();
                login.ShowDialog();
            }
            return succeeded;
        }

        /// <summary>
        /// Lists only the wireless loggers this program has claimed, or all of them again.
        /// </summary>
        private void OnlyShowClaimed_Click(object sender, RoutedEventArgs e)
        {
            FilterMiWiMine = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase)sender).IsChecked == true;
            RefreshDeviceView();
        }

        /// <summary>
        /// Opens the users, groups and audit trail for a user who may manage users, once the password is confirmed.
        /// </summary>
        private void SecuritySettings_Click(object sender, RoutedEventArgs e)
        {
            if (!Secure.CurrentUserHasPermission(UserPermissions.ManageUsers))
            {
                MessageBox.Show(SecurityRes.NoPermission);
                return;
            }
            if (ShowLogin(new LoginWindow { IsPasswordCheck = true, Owner = this }))
                new SecuritySettingsDialog { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Sets the program going once the window is up: licence state, layout, repository tree,
        /// workflows, usage statistics, real-time alarming, the cloud and the device search.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (Secure.IsEnabled)
                Secure.TrialCheckInitialized += Secure_TrialCheckInitialized;
            UpdateTrialTitleSuffix();
            RefreshLockState();

            string layout = Path.Combine(Preferences.PrefDir, "DockLayout.xml");
            string recent = Path.Combine(Preferences.PrefDir, "RecentDocs.xml");
            try
            {
                if (File.Exists(layout))
                    new DockSiteLayoutSerializer().LoadFromFile(layout, dockSite);
                if (File.Exists(recent))
                    recentDocManager.Deserialize(File.ReadAllText(recent));
            }
            catch (Exception ex)
            {
                AppendLogError(new MTError(ex));
            }

            _directoryVM = new DirectoriesViewModel();
            DirViewTree.DataContext = _directoryVM;

            LORRIRIA.Helper_Classes.UITaskFactoryHelper.Initialize();
            RealtimeAlarming.Start();

            // loading the workflows enables their triggers
            Preferences.Workflows.Count();
            if (Preferences.EmailTestSettings.IsAutoTestEnabled)
                LORRIRIA.Email.EmailSettingsTestTimer.Start();
            StatisticsManager.UsageStats.Runs++;
            StatisticsManager.UsageStats.UpdateSystemInfo();

            Task.Factory.StartNew(ImportDatasets, TaskCreationOptions.LongRunning);
            Task.Factory.StartNew(ProcessRealtimeReadings, TaskCreationOptions.LongRunning);
            cloudReadingsUploadTimer = new Timer(ProcessCloudReadings, null, 1000, Timeout.Infinite);

            interopManager = new InteropManager(ErrorsVM,
                () => Dispatcher.Invoke(() => Devices.Where(d => !(d is MiWiDevice)).ToList()),
                () => Dispatcher.Invoke(() => _offlineTimeoutDictionary.Keys.Cast<Device>().ToList()));
            interopManager.UpdateServices();

            CloudManager.Manager.ApiPropertyChanged += Cloud_ApiPropertyChanged;
            CloudManager.Manager.QueryLoggerStates += Cloud_QueryLoggerStates;
            StartCloud();

            CommManager.InterfaceAttached += CommManager_InterfaceAttached;
            CommManager.InterfaceRemoved += CommManager_InterfaceRemoved;
            CommManager.ExceptionThrown += CommManager_ExceptionThrown;
            foreach (DeviceProviderBase acquirer in MTDevices.Acquirers)
                CommManager.Register(acquirer);
            new PreferenceUI.CommunicationsPrefsVM().LoadSettings();
            CommManager.StartCOMSearch();
        }

        /// <summary>
        /// Keeps the selected folder's selection of datasets or reports, which its commands act on.
        /// </summary>
        private void FolderContents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var grid = (DataGrid)sender;
            System.Collections.IList selected;
            if (grid.DataContext is DSDirectoryViewModel datasets)
                selected = datasets.SelectedSets;
            else if (grid.DataContext is RPTDirectoryViewModel reports)
                selected = reports.SelectedSets;
            else
                return;
            selected.Clear();
            foreach (var item in grid.SelectedItems)
                selected.Add(item);
        }

        /// <summary>
        /// Opens the report of a collection file that is double-clicked in the folder contents.
        /// </summary>
        private void CollectionReports_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (((DataGridRow)sender).Item is ReportFilePreviewViewModel preview)
                OpenReport(preview.Report.GetReport());
        }

        #endregion

        #region Properties

        /// <summary>
        /// The report of the active document window, or null.
        /// </summary>
        public MTReport CurrentReport
        {
            get { return currentReport; }
            set
            {
                currentReport = value;
                graphControl.DataContext = value;
                graphTab.DataContext = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// The reports open in the main window's documents.
        /// </summary>
        public static IEnumerable<MTReport> OpenReports
        {
            get
            {
                if (current == null)
                    return Enumerable.Empty<MTReport>();
                return current.dockSite.DocumentWindows.OfType<ReportWindow>().Select(a => a.ReportItem).ToList();
            }
        }

        /// <summary>The notifications shown in the errors window.</summary>
        public MTErrorsVM ErrorsVM { get; private set; }

        public bool IsAdvancedModeEnabled
        {
            get { return Helpers.IsAdvancedModeEnabled; }
        }

        public bool IsTechSupportModeEnabled
        {
            get { return Helpers.IsTechSupportModeEnabled; }
        }

        public bool IsSerialSetModeEnabled
        {
            get { return Helpers.HasArgument("serialset"); }
        }

        /// <summary>The device the device commands work on: the one selected in the list.</summary>
        private Device currentProduct
        {
            get { return lstDevices.SelectedItem as Device; }
        }

        private bool isLocked;

        /// <summary>Whether the expired trial locks the program; it also locks the click-only buttons that make, import or export datasets and reports, as the commands beside them are.</summary>
        public bool IsLocked
        {
            get { return isLocked; }
            private set
            {
                isLocked = value;
                foreach (UIElement button in new UIElement[] { btnNewCollection, btnImportDatasets, btnExportOldDatasets, btnBatchExport })
                    button.IsEnabled = !value;
            }
        }

        /// <summary>What follows the program's name in the title (the trial state).</summary>
        private string TitleSuffix { get; set; }

        /// <summary>The text of the status bar.</summary>
        private string StatusText
        {
            get { return txtStatus.Text; }
            set { Dispatcher.BeginInvoke(new Action(() => txtStatus.Text = value)); }
        }

        private IEnumerable<ICOMStreamProvider> MonitorStreams
        {
            get { return Providers; }
        }

        /// <summary>The directories of the repository, with the collections opened from files.</summary>
        private DirectoriesViewModel ay
        {
            get { return _directoryVM; }
        }

        /// <summary>The device acquirers of the program.</summary>
        private sealed class AcquirerSet
        {
            public IEnumerable<DeviceProviderBase> acq
            {
                get { return MTDevices.Acquirers; }
            }
        }

        #endregion

        #region Status, errors and prompts

        /// <summary>
        /// Writes a line in the main window's status bar.
        /// </summary>
        public static void WriteStatus(string text)
        {
            if (current != null)
                current.StatusText = text;
        }

        private void AppendLogMTError(MTError error)
        {
            AppendLogError(error);
        }

        private void SetSuffix()
        {
            Title = string.IsNullOrEmpty(TitleSuffix) ? titleBase : titleBase + " " + TitleSuffix;
        }

        private void Secure_TrialCheckInitialized(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateTrialTitleSuffix();
                RefreshLockState();
            }));
        }

        private bool Confirm(string message)
        {
            return MessageBox.Show(this, message, Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        private bool ShowOptionsDialog(SettingsDialog dialog)
        {
            dialog.Owner = this;
            if (dialog.ShowDialog() != true)
                return false;
            interopManager.UpdateServices(); // the interop choices take effect at once
            CommManager.StartCOMSearch(); // and an interface kind switched on is searched
            return true;
        }

        private void Options_Click(object sender, RoutedEventArgs e)
        {
            ShowOptionsDialog(new SettingsDialog());
        }

        /// <summary>
        /// Asks for the device's password when it has one; true when the user may go on.
        /// </summary>
        private bool PromptPassword(Device device)
        {
            if (!device.IsPasswordSet)
                return true;
            var dialog = new SimplePasswordDialog(true) { Owner = this, Title = device.DisplayName };
            if (dialog.ShowDialog() != true)
                return false;
            if (device.ValidatePassword(dialog.Input))
                return true;
            MessageBox.Show(Properties.Resources.IncorrectPassword);
            return false;
        }

        private void DisplayUnclaimedDevices(List<string> unclaimed)
        {
            if (unclaimed.Count > 0)
                MessageBox.Show(string.Format(Properties.Resources.CannotPerformOperationsOnUnclaimedDevicesFormat, string.Join(Environment.NewLine, unclaimed)), Properties.Resources.UnclaimedDevices);
        }

        /// <summary>
        /// Warns of running devices that must be stopped to download; true when the user cancels.
        /// </summary>
        private bool ShowCancelFlaggedWarning(Device[] devices)
        {
            if (!devices.Any(d => d.IsRunning && d.Features.RequiresStopOnDownload))
                return false;
            return Dispatcher.Invoke(() => MessageBox.Show(this, Properties.Resources.DownloadWhileRunningPrompt, Properties.Resources.DownloadWhileRunning, MessageBoxButton.OKCancel, MessageBoxImage.Question)) == MessageBoxResult.Cancel;
        }

        /// <summary>
        /// Shows the message with a progress bar while the action runs.
        /// </summary>
        private void ShowProgressMessage(string message, Action action)
        {
            new MTControls.ProgressDialog(message, false) { Owner = this, IsIndeterminate = true }.RunWorkerThreadShowDialog((s, e) => action());
        }

        private void OnStreamBufferChanged(object sender, ProgressChangedEventArgs e)
        {
            StatusText = string.Format(VelleNix.Properties.Resources.DownloadingNumFormat, e.UserState);
        }

        private static string FormatUnitList(IEnumerable<Unit> units)
        {
            return Environment.NewLine + string.Join(Environment.NewLine, units.Select(u => "\t" + u));
        }

        #endregion

        #region Documents

        /// <summary>
        /// Opens a document window for the report and makes it the current report.
        /// </summary>
        private ReportWindow CreateWindow(MTReport report)
        {
            var window = new ReportWindow(dockSite, report);
            window.PreviewMouseDown += dw_PreviewMouseDown;
            window.Activate();
            CurrentReport = report;
            return window;
        }

        private void dw_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            CurrentReport = (sender as ReportWindow)?.ReportItem;
        }

        internal void CreateAndDisplayReportFromDatasets(ReportType type, List<Dataset> datasets)
        {
            foreach (Dataset dataset in datasets)
            {
                if (type == ReportType.Grid)
                    GenerateReportWindow(new MTGrid(dataset));
                else if (type == ReportType.Statistics)
                    GenerateReportWindow(new MTStatisticsView(dataset));
                else
                    GenerateReportWindow(new MTGraph(dataset));
            }
        }

        private void SaveToMRU(string file)
        {
            recentDocManager.NotifyDocumentOpened(new Uri(file));
        }

        /// <summary>
        /// Saves the names of the expanded nodes of the tree.
        /// </summary>
        private static void SaveTreeState(TreeView tree, string path)
        {
            new XElement("Nodes", ExpandedNodes(tree).Select(n => new XElement("Node", n))).Save(path);
        }

        private static IEnumerable<string> ExpandedNodes(ItemsControl parent)
        {
            foreach (object item in parent.Items)
            {
                var container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (container != null && container.IsExpanded)
                {
                    yield return item.ToString();
                    foreach (string child in ExpandedNodes(container))
                        yield return child;
                }
            }
        }

        #endregion

        #region Downloads

        private void workerDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            var args = (object[])e.Argument;
            var device = (Device)args[0];
            Thread.CurrentThread.CurrentCulture = (CultureInfo)args[1];
            CheckDeviceAlarm(device);
            try
            {
                e.Result = device.Download();
            }
            catch (Exception ex)
            {
                throw new DeviceOperationException(device, ex);
            }
        }

        private void workerDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            busyThreads--;
            var failure = e.Error as DeviceOperationException;
            if (failure != null)
            {
                MarkDownloadComplete(failure.Device);
                AppendLogError(new MTDeviceError(failure.Device, string.Format(Properties.Resources.ErrorDownloadingDataset, failure.InnerException.Message)));
            }
            else if (e.Error != null)
                AppendLogError(new MTError(e.Error));
            else
                ProcessDownload((Dataset)e.Result, true);
            ((BackgroundWorker)sender).Dispose();
        }

        /// <summary>A device operation that failed, with the device.</summary>
        private sealed class DeviceOperationException : Exception
        {
            public DeviceOperationException(Device device, Exception inner)
                : base(inner.Message, inner)
            {
                Device = device;
            }

            public Device Device { get; private set; }
        }

        private void DisplayDatasets(List<Dataset> datasets)
        {
            BusyIndicator.HideBusyIndicator();
            foreach (Dataset dataset in datasets)
                ProcessDownload(dataset, true);
        }

        /// <summary>
        /// Marks the device's downloads done and drops the batches whose downloads are all done.
        /// </summary>
        private void MarkDownloadComplete(Device device)
        {
            lock (batchDownloadDeviceGroups)
            {
                foreach (var group in batchDownloadDeviceGroups.ToArray())
                {
                    List<DeviceDownloadStatus> statuses;
                    if (group.TryGetValue(device, out statuses))
                    {
                        foreach (DeviceDownloadStatus status in statuses)
                            status.IsComplete = true;
                    }
                    if (group.Values.All(s => s.All(a => a.IsComplete)))
                        batchDownloadDeviceGroups.Remove(group);
                }
            }
        }

        /// <summary>
        /// Stores the downloaded datasets in the repository and shows the reports of those that ask for it.
        /// </summary>
        private void ImportDatasets()
        {
            foreach (Tuple<Dataset, bool> item in datasetImportQueue.GetConsumingEnumerable())
            {
                Dataset dataset = item.Item1;
                try
                {
                    MTDB.ImportDataset(dataset);
                    Dispatcher.Invoke(() =>
                    {
                        MarkDownloadComplete(dataset.Device);
                        if (item.Item2)
                            ShowReportsOnDownload(dataset, null);
                    });
                }
                catch (Exception ex)
                {
                    AppendLogError(new MTDeviceError(dataset.Device, string.Format(Properties.Resources.ErrorImportingDatasetFormat, ex.Message)));
                }
            }
        }

        #endregion

        #region Real time

        private Dataset CreateRealtimeDataset(Device device, Device.ReadingRateInfo rate, DateTime endDate)
        {
            if (!device.IsRealtimeReading)
                device.StartRealtime((int)rate.Seconds);
            var dataset = new Dataset(device.Snapshot(), rate, true); // the logger as it was started, as a download holds it
            var saveFolder = RealtimeAlarming.InitialSaveLocations.FirstOrDefault(p => p.Device.Equals(device));
            if (saveFolder != null)
                RealtimeAlarming.InitialSaveLocations.Remove(saveFolder); // the folder a workflow chose serves its own start
            MTDB.ImportDataset(dataset, saveFolder == null || string.IsNullOrEmpty(saveFolder.SaveFolder) ? null : MTDB.GetDatasetFolder(saveFolder.SaveFolder));
            var realtime = new RealtimeDataset(dataset, endDate, device);
            if (endDate != DateTimeExtensions.MinValueUTC)
            {
                Func<long> due = () => (long)Math.Min(uint.MaxValue - 1, Math.Max(0, (endDate.ToUniversalTime() - DateTime.UtcNow).TotalMilliseconds)); // a timer waits 49 days at most
                realtime.StopTimer = new Timer(_ => Dispatcher.BeginInvoke(new Action(() =>
                {
                    long wait = due();
                    if (wait > 0)
                    {
                        realtime.StopTimer?.Change(wait, Timeout.Infinite);
                        return;
                    }
                    if (device.IsRealtimeReading) // a wireless logger stopped by hand keeps its timer
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AutoStoppedRealTimeFormat, device.ToDisplayString()));
                    device.StopRealtime();
                    RemoveRealtimeDataset(realtime);
                    CommandManager.InvalidateRequerySuggested(); // no input came, so Stop, Reset and Download are checked again here
                })), null, due(), Timeout.Infinite);
            }
            RealtimeAlarming.RealtimeDatasets.Add(realtime);
            return dataset;
        }

        private void StopAlarming(RealtimeDataset dataset)
        {
            if (dataset.StopTimer != null)
            {
                dataset.StopTimer.Dispose();
                dataset.StopTimer = null;
            }
            RealtimeAlarming.AddNoReadingsIgnoreDevice(dataset.Dataset.Device);
        }

        /// <summary>
        /// Ends the real time of a dataset: stops its alarms and keeps its readings in the repository.
        /// </summary>
        private void RemoveRealtimeDataset(RealtimeDataset dataset)
        {
            if (dataset == null)
                return;
            StopAlarming(dataset);
            RealtimeAlarming.RealtimeDatasets.Remove(dataset);
            MTDB.UpdateRealtimeDatasetPoints(dataset.Dataset);
            MTDB.UpdateRealtimeDataset(dataset.Dataset);
            (_directoryVM?.SelectedDirectory as DSDirectoryViewModel)?.RefreshDataset(dataset.Dataset); // the folder shown lists its readings and start
        }

        /// <summary>
        /// Restarts the real time of the matching dataset once its device is free; true when done.
        /// </summary>
        private bool TryRestartRealtime(Timer timer, Func<RealtimeDataset, bool> match)
        {
            RealtimeDataset dataset = RealtimeAlarming.RealtimeDatasets.FirstOrDefault(match);
            if (dataset != null)
            {
                Device device = dataset.Device;
                if (device.IsBusy)
                {
                    timer.Change(1000, Timeout.Infinite);
                    return false;
                }
                try
                {
                    device.StartRealtime((int)dataset.Dataset.ReadingRate.Seconds);
                    RealtimeAlarming.RemoveNoReadingsIgnoreDevice(device);
                }
                catch (InvalidOperationException ex)
                {
                    AppendLogError(new MTDeviceError(device, string.Format(Properties.Resources.ErrorRestartingRealTimeFormat, ex.Message)));
                }
            }
            restartRealtimeList.Remove(timer);
            return true;
        }

        private void ProcessRealtimeReadings()
        {
            foreach (var item in realtimeReadingsQueue.GetConsumingEnumerable())
            {
                try
                {
                    RealtimeDataset dataset = RealtimeAlarming.RealtimeDatasets.ToArray().FirstOrDefault(a => ReferenceEquals(a.Device, item.Item1));
                    if (dataset == null && item.Item1 is MiWiDevice)
                        dataset = Dispatcher.Invoke(() => StartWirelessRealtimeDataset(item.Item1));
                    if (dataset != null)
                        AddRealtimeReadingsToDataset(dataset.Dataset, item.Item2);
                }
                catch (Exception ex) // the readings of the other loggers go on
                {
                    AppendLogError(new MTDeviceError(item.Item1, ex.Message));
                }
            }
        }

        /// <summary>
        /// Makes the real-time dataset of a wireless logger of a started batch on its first readings, and shows the
        /// batch's datasets once each of its loggers has one.
        /// </summary>
        private RealtimeDataset StartWirelessRealtimeDataset(Device device)
        {
            var batch = wirelessBatchShowData.FirstOrDefault(b => b.Any(p => p.First == device && !p.Second));
            if (batch == null)
                return null;
            CreateRealtimeDataset(device, ((MiWiDevice)device).RealtimeRateInfo, ((MiWiDevice)device).RealtimeEnd);
            batch.First(p => p.First == device).Second = true;
            var datasets = RealtimeAlarming.RealtimeDatasets.Where(a => batch.Any(p => p.First == a.Device)).ToList();
            if (batch.All(p => p.Second))
            {
                wirelessBatchShowData.Remove(batch);
                if (Properties.Settings.Default.ShowDataOnRealTime)
                    CreateAndDisplayReportFromDatasets(ReportType.Graph, datasets.Select(a => a.Dataset).ToList());
            }
            return datasets.First(a => a.Device == device);
        }

        /// <summary>
        /// Reads a delayed-start device once its start time has come.
        /// </summary>
        private void StartRefreshCallback(object state)
        {
            var device = (Device)state;
            CheckRemoveFromDelayStartQueue(device);
            busyThreads++;
            device.RefreshAsync();
        }

        #endregion

        #region Cloud

        private void CheckCloudStatus(Device device)
        {
            HandleGenericCloudResult(CloudManager.Manager.UpdateLoggerInfo(device, false, true), false);
        }

        private void UpdateDeviceDisplay()
        {
            Dispatcher.BeginInvoke(new Action(RefreshDeviceView));
        }

        private void OnCloudDisconnected()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private void OnCloudReconnected()
        {
            foreach (Device device in Devices.Where(d => d.IsCloudEnabled()).ToArray())
                Task.Factory.StartNew(() => CheckCloudStatus(device));
            cloudReadingsUploadTimer.Change(0, Timeout.Infinite);
        }

        #endregion
    }
}
