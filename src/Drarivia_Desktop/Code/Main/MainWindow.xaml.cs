/*
 * Ribbon command handlers for the main window: graph horizontal autoscroll and axis management,
 * creating new or derived graph, grid and statistics reports, signing, locking and unlocking
 * reports, and editing cooling flags. The CanExecute handlers gate commands on the current
 * report's type, lock and read-only state, trial expiry, user permissions and whether any of its
 * datasets are in the realtime alarming set. Report creation runs from a command through
 * GenerateReportWindow(ReportType) and GenerateReportFromCurrent, which record usage counters and
 * audit entries, then through GenerateReportWindow(MTReport), which focuses an MDI container,
 * creates the window and may split it into a new vertical container. Handlers that open modal
 * dialogs capture CurrentReport first, so the dialog's result is applied to the report that was
 * current when the command ran.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Data;
using ActiproSoftware.Windows.Media;
using VelleNix;
using VelleNix.Communications;
using VelleNix.Units;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.UsageStatistics;
using System.Windows.Controls.Primitives;
using WPFLocalizeExtension.Engine;
using File = System.IO.File;
using Thickness = System.Windows.Thickness;

namespace LORRIRIA
{
    public partial class MainWindow : RibbonWindow, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// The toggle is enabled only for a graph that is unlocked, writable and outside an expired
        /// trial, and only if it is already autoscrolling or one of its providers feeds a dataset
        /// in the realtime alarming set. When the toggle is enabled, its checked state mirrors
        /// IsHorizontalAutoscrolling. Otherwise CanExecute keeps its default of false and the
        /// toggle shows unchecked.
        /// </summary>
        private void HorizontalAutoscroll_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
        {
            // Without a checkable parameter the method returns before setting anything, so the
            // command stays disabled.
            if (!(e.Parameter is ICheckableCommandParameter toggleCommandParameter)) return;
            toggleCommandParameter.Handled = true;
            var isMtGraph = IsCurrentReportOfType(ReportType.Graph);
            var isButtonActive = false;
            if (isMtGraph)
            {
                if (!CurrentReport.IsLocked && (!CurrentReport.IsReadOnly && !Security.Secure.IsTrialExpired))
                {
                    // Both sequences are materialised into lists before the nested Any runs, so
                    // the provider-by-dataset comparison works on fixed lists.
                    var graphProviders = ((MTGraph)CurrentReport).Providers.ToList();
                    var realTimeDatasets = RealtimeAlarming.RealtimeDatasets.ToList();
                    // A graph that is already autoscrolling stays enabled even when none of its
                    // datasets is realtime, so the user can still switch autoscroll off.
                    isButtonActive = ((MTGraph)CurrentReport).IsHorizontalAutoscrolling || graphProviders.Any(provider => realTimeDatasets.Any(r => r.Dataset == provider.Dataset));
                }
            }

            if (isButtonActive)
            {
                e.CanExecute = true;
                toggleCommandParameter.IsChecked = ((MTGraph)CurrentReport).IsHorizontalAutoscrolling;
            }
            else
            {
                toggleCommandParameter.IsChecked = false;
            }
        }
        /// <summary>
        /// Flips the graph's autoscroll state. The method does nothing if the current report is not
        /// a graph.
        /// </summary>
        private void HorizontalAutoscroll_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            if (!(CurrentReport is MTGraph mtGraph)) return;
            if (mtGraph.IsHorizontalAutoscrolling)
            {
                mtGraph.DisableHorizontalAutoscrolling();
            }
            else
            {
                mtGraph.EnableHorizontalAutoscrolling();
            }
        }
        private void ManageAxes_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
        {
            // Besides the graph, lock, read-only and trial checks, the graph must have at least
            // one child before axes can be managed.
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked && (!CurrentReport.IsReadOnly && CurrentReport.Children.Count > 0 && !Security.Secure.IsTrialExpired);
        }
        private void ManageAxes_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            if (!(CurrentReport is MTGraph mtGraph)) return;
            new AxisSwitchDialog(mtGraph){Owner = this}.ShowDialog();
        }
        /// <summary>
        /// Creates an empty graph that does not depend on CurrentReport, unlike
        /// GenerateGraphCommand. It counts the graph as new in the usage statistics and writes an
        /// audit entry.
        /// </summary>
        private void NewGraphCommand_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            var newGraph = new MTGraph();
            var usage = StatisticsManager.UsageStats;
            usage.NewGraphsCreated++;
            GenerateReportWindow(newGraph);
            Security.Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewGraph);
            e.Handled = true;
        }
        private void NewGridCommand_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            var newGrid = new MTGrid();
            var usage = StatisticsManager.UsageStats;
            usage.NewDataTablesCreated++;
            GenerateReportWindow(newGrid);
            Security.Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewDataTable);
            e.Handled = true;
        }
        private void NewStatisticsCommand_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            var stats = new MTStatisticsView();
            var usage = StatisticsManager.UsageStats;
            usage.NewStatisticsCreated++;
            GenerateReportWindow(stats);
            Security.Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewStatisticsView);
            e.Handled = true;
        }
        private void GenerateGraphCommand_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            // Builds the graph from the current report, which may be null, through
            // GenerateReportFromCurrent.
            GenerateReportWindow(ReportType.Graph);
            e.Handled = true;
        }
        private void GenerateGridCommand_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            GenerateReportWindow(ReportType.Grid);
            e.Handled = true;
        }
        private void GenerateStatisticsCommand_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            GenerateReportWindow(ReportType.Statistics);
            e.Handled = true;
        }
        private void GenerateReportWindow(ReportType type)
        {
            var report = GenerateReportFromCurrent(type);
            GenerateReportWindow(report);
        }
        /// <summary>
        /// Opens a report in the docking site. It first focuses an MDI container that already holds
        /// a report window, then creates the window, then optionally moves it to its own vertical
        /// split.
        /// </summary>
        private void GenerateReportWindow(MTReport report)
        {
            
            var mdi = dockSite.PrimaryDockHost.MdiHost as TabbedMdiHost;
            if (mdi != null)
            {
                var splitContainer = mdi.Child as SplitContainer;
                if (splitContainer != null)
                {
                    // Picks the first tabbed container holding at least one ReportWindow, so the
                    // new window is created next to existing reports.
                    var container = splitContainer.Children.OfType<TabbedMdiContainer>().FirstOrDefault(a => a.Windows.OfType<ReportWindow>().Count() > 0);
                    if(container != null)
                    container.Focus();
                }
            }
            ReportWindow window = null;
            // The loading screen is shown only when a report is already open. With no current
            // report, the window is created directly.
            if (CurrentReport != null)
            {
                Helpers.DisplayLoadingScreen(() =>
                {
                    window = CreateWindow(report);
                });
            }
            else
            {
                window = CreateWindow(report);
            }
            
            // The SplitNewReportTab setting decides whether each new report gets its own vertical
            // pane.
            if (window != null && Properties.Settings.Default.SplitNewReportTab)
            {
                MoveWindowToNewVerticalContainer(window);
            }
            window.Focus();
        }
        
        /// <summary>
        /// Each case passes CurrentReport, which may be null, to the new report's constructor. A
        /// null current report is counted and audited as a new report. Otherwise the matching
        /// "linked" counter is incremented and the audit entry names the source report's title. A
        /// type not listed in the switch returns null.
        /// </summary>
        private MTReport GenerateReportFromCurrent(ReportType type)
        {
            MTReport result = null;
            switch (type)
            {
                case ReportType.Graph:
                    result = new MTGraph(CurrentReport);
                    if (CurrentReport != null)
                    {
                        var usage = StatisticsManager.UsageStats;
                        usage.LinkedGraphsCreated++;
                        Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.GeneratedNewGraphFromReportFormat, CurrentReport.Title));
                    }
                    else
                    {
                        var usage = StatisticsManager.UsageStats;
                        usage.NewGraphsCreated++;
                        Security.Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewGraph);
                    }
                    break;
                case ReportType.Grid:
                    result = new MTGrid(CurrentReport);
                    if (CurrentReport != null)
                    {
                        var usage = StatisticsManager.UsageStats;
                        usage.LinkedDataTablesCreated++;
                        Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.GeneratedNewDataTableFromReportFormat, CurrentReport.Title));
                    }
                    else
                    {
                        var usage = StatisticsManager.UsageStats;
                        usage.NewDataTablesCreated++;
                        Security.Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewDataTable);
                    }
                    break;
                case ReportType.Statistics:
                    result = new MTStatisticsView(CurrentReport);
                    if (CurrentReport != null)
                    {
                        var usage = StatisticsManager.UsageStats;
                        usage.LinkedStatisticsCreated++;
                        Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.GeneratedNewStatisticsViewFromReportFormat, CurrentReport.Title));
                    }
                    else
                    {
                        var usage = StatisticsManager.UsageStats;
                        usage.NewStatisticsCreated++;
                        Security.Secure.WriteToAuditTrail(AuditTrailRes.GeneratedNewStatisticsView);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Splits the window into a new vertical container unless four or more containers already
        /// hold report windows. For example, with four report panes open, the new window stays in
        /// its current tab group. After a split, every SplitContainer in the workspace is resized.
        /// </summary>
        private void MoveWindowToNewVerticalContainer(ReportWindow window)
        {
            var primaryContainer = (dockSite.PrimaryDockHost.MdiHost as TabbedMdiHost).Child as SplitContainer;
            if (primaryContainer != null)
            {
                // Only containers that contain a ReportWindow count toward the limit of four;
                // empty or tool-only containers are ignored.
                if (primaryContainer.Children.OfType<TabbedMdiContainer>().Count((a) => a.Windows.OfType<ReportWindow>().Count() > 0) >= 4)
                {
                    return;
                }
            }
            window.MoveToNewVerticalContainer();
            
            var operations = dockSite.PrimaryDockHost.Workspace;
            var operationsArea = operations;
            if (operationsArea != null)
            {
                // Every descendant SplitContainer gets ResizeSlots, so all panes are laid out
                // again after the new pane is inserted.
                var list = operationsArea.GetAllDescendants(typeof(SplitContainer));
                if (list != null)
                {
                    foreach (var sc in list)
                    {
                        ((SplitContainer)sc).ResizeSlots();
                    }
                }
            }
        }
        private void ManageStatisticsCommand_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
        {
            // Statistics management needs a statistics view that is unlocked, writable and outside
            // an expired trial.
            e.CanExecute = IsCurrentReportOfType(ReportType.Statistics) && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && !Security.Secure.IsTrialExpired;
        }
        private void ManageStatisticsCommand_Executed(object? sender, ExecutedRoutedEventArgs e)
        {
            // The report type is checked again here because Executed can run without a preceding
            // CanExecute check.
            if (IsCurrentReportOfType(ReportType.Statistics))
            {
                var dialog = new ItemManagementDialog();
                // The dialog edits the statistics view through StatisticsManagementVM. The cast is
                // safe after the type check above.
                dialog.DataContext = new StatisticsManagementVM(CurrentReport as MTStatisticsView);
                dialog.Owner = this;
                dialog.ShowDialog();
            }
        }
        private void SignCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Signing requires security to be enabled, an unsigned, unlocked, writable report, the
            // SignReports permission and no expired trial. It also requires that none of the
            // report's datasets is in the realtime alarming set.
            e.CanExecute = Security.Secure.IsEnabled && CurrentReport != null && (!CurrentReport.IsSigned && !CurrentReport.IsLocked && !CurrentReport.IsReadOnly && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.SignReports) && !Security.Secure.IsTrialExpired) && !CurrentReport.Children.Datasets.Any(ds => RealtimeAlarming.RealtimeDatasets.Any(rt => rt.Dataset.Equals(ds)));
        }
        private void SignCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = CurrentReport; // a report opened by a download while the dialog is shown becomes current
            // The audit entry is written only when UIResign reports success. It uses the captured
            // report's title.
            if (UIResign(report))
            {
                Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.SignedReportFormat, report.Title));
            }
        }
        private void LockCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Locking requires a report that is already signed and not yet locked, the
            // LockUnlockReports permission and no expired trial. As with signing, a report with a
            // realtime dataset cannot be locked.
            e.CanExecute = (Security.Secure.IsEnabled && CurrentReport != null && (CurrentReport.IsSigned && !CurrentReport.IsLocked && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.LockUnlockReports) && !Security.Secure.IsTrialExpired)) && !CurrentReport.Children.Datasets.Any(ds => RealtimeAlarming.RealtimeDatasets.Any(rt => rt.Dataset.Equals(ds)));
        }
        private void LockCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = CurrentReport; // a report opened by a download while the dialog is shown becomes current
            var simplePasswordDialog = new SimplePasswordDialog(false, Properties.Resources.SetReportPassword);
            // The report is locked only when the password dialog is confirmed. Cancelling leaves
            // the report unchanged and writes no audit entry.
            if (simplePasswordDialog.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    report.Lock(simplePasswordDialog.Input);
                    Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.LockedReportFormat, report.Title));
                }
                catch (InvalidOperationException ex2)
                {
                    InvalidOperationException ex = ex2;
                    // An InvalidOperationException from Lock is reported to the user with its
                    // message. Other exception types are not caught here.
                    MessageBox.Show(string.Format(Properties.Resources.UnableToLockReportFormat, ex.Message), Properties.Resources.UnableToLockReportTitle);
                }
            }
        }
        private void UnlockCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlocking requires a locked, writable report and the LockUnlockReports permission,
            // with no expired trial. Unlike locking, it does not check for realtime datasets.
            e.CanExecute = Security.Secure.IsEnabled && CurrentReport != null && (CurrentReport.IsLocked && !CurrentReport.IsReadOnly && Security.Secure.CurrentUserHasPermission(Security.UserPermissions.LockUnlockReports) && !Security.Secure.IsTrialExpired);
        }

        private void UnlockCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = CurrentReport; // a report opened by a download while the dialog is shown becomes current
            var dlg = new SimplePasswordDialog(true, Properties.Resources.PasswordRequiredToUnlock);
            bool validPass = false;
            // The password is checked in the Closing handler, so a wrong password keeps the dialog
            // open with a changed label and the user can retry. Cancelling closes the dialog
            // without checking anything.
            dlg.Closing += (s, ev) =>
            {
                if (dlg.DialogResult.GetValueOrDefault())
                {
                    // The audit entry is written only when Unlock accepts the password.
                    validPass = report.Unlock(dlg.Input);
                    if (validPass)
                    {
                        Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.UnlockedReportFormat, (object)report.Title));
                    }
                    else
                    {
                        dlg.Label = Properties.Resources.AIncorrectPasswordHasBeenProvided;
                    }

                    // Cancelling the close keeps the dialog on screen while the password is
                    // invalid.
                    ev.Cancel = !validPass;
                }
            };
            dlg.ShowDialog();
        }

        private void SetCoolingFlags_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //cooling flags can only be added to a graph
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph) && !Security.Secure.IsTrialExpired && !CurrentReport.IsLocked && (CurrentReport.Children.Count > 0 && !CurrentReport.IsReadOnly && CurrentReport.Children.Datasets.Count() > 0) && CurrentReport.Children.Any((ViewStateBase state) => state.Unit.Type == UnitType.Temperature && !(state.Unit is EngineeringUnit));
        }

        private void SetCoolingFlags_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var report = CurrentReport; // a report opened by a download while the dialog is shown becomes current
            CoolingFlagCollection flags;
            // A report with no flags gets a new collection based on the unit of its last
            // temperature child that is not an engineering unit. CanExecute ensures such a child
            // exists, which Last requires.
            if (report.CoolingFlags == null)
            {
                flags = new CoolingFlagCollection(report.Children.Last((state) =>
                {//find the last temperature that is not an engineering unit
                    if (state.Unit.Type == UnitType.Temperature)
                    {
                        return !(state.Unit is EngineeringUnit);
                    }
                    return false;
                }).Unit as Temperature);
            }
            else
            {
                // A deep copy is edited, so changes reach the report only when the dialog is
                // confirmed.
                flags = report.CoolingFlags.DeepCopy();
            }

            if (flags.Flags.Count == 0)
            {
                // An empty collection is seeded with a single default flag at 50, so the dialog
                // always opens with at least one flag.
                flags.Flags.Add(new CoolingFlag(CoolingFlagsRes.Flag + " 1", 50)); //default a flag to 50
            }

            CoolingFlagsDialog dialog = new CoolingFlagsDialog(flags);
            dialog.Owner = this;
            dialog.EditingDefault = false;
            if (dialog.ShowDialog().GetValueOrDefault())
            {
                Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.EditedCoolingFlagsForReportFormat, report.Title));
                // A separate enable/disable audit entry is written only when the report already
                // had flags and DisplayFlags changed. A first-time setup writes only the edit
                // entry.
                if (report.CoolingFlags != null && report.CoolingFlags.DisplayFlags != flags.DisplayFlags) //they enabled/disabled flags from the dialog
                {
                    var enabled = flags.DisplayFlags;
                    Security.Secure.WriteToAuditTrail(string.Format(enabled ? AuditTrailRes.EnabledCoolingFlagsForReportFormat : AuditTrailRes.DisabledCoolingFlagsForReportFormat, report.Title));
                }
                report.CoolingFlags = flags;
                // The confirmed flags are assigned to the report before RecalculateCoolingFlags
                // runs.
                report.RecalculateCoolingFlags(true);
            }
        }

        public LORRIRIA.DirectoryClasses.DirectoriesViewModel DirectoryVM
        {
            get
            {
                // Returns the _directoryVM field as it is.
                return _directoryVM;
            }
        }
        public ObservableCollection<Device> Devices
        {
            get
            {
                // Exposes the shared MTDeviceCollection instance, so every caller sees the same
                // device list.
                return MTDeviceCollection.Instance;
            }
        }

        private ObservableCollection<ICOMStreamProvider> Providers
        {
            get
            {
                // Returns the shared CommunicationProviderCollection instance.
                return CommunicationProviderCollection.Instance;
            }
        }
    }
}
