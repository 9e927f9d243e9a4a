/*
 * Routed-command handlers on the main ribbon window that act on the current report, which is
 * mostly a graph. Each CanExecute handler enables its command only when CurrentReport has the
 * right type and, for most commands, is not locked, read-only or past the trial. The matching
 * Executed handler then casts CurrentReport to MTGraph and sets the zoom mode, colors, scale,
 * vertical lock or time slice. The color commands share the fields oldBackgroundColor,
 * oldLineColors and oldModified: the default-color CanExecute snapshots them, and Executed uses
 * them to restore or preview a color. The value-line and time-marker dialogs are modeless, one
 * open per view-model type, and dispose their view model when closed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

using ComponentLib = System.ComponentModel;

using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using MT.Cloud.DB.API;
using Microsoft.Research.DynamicDataDisplay;
using System.Windows.Threading;
using Microsoft.VisualBasic.Logging;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using System.Windows.Media;
using System.Windows.Automation.Peers;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using System.Windows.Media.Animation;

namespace LORRIRIA
{
    public partial class MainWindow : RibbonWindow
    {
        #region Command Handlers

        private void BoxZoomCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The three zoom-mode commands share SetCanExecuteZoom and differ only in the mouse
            // function they pass.
            SetCanExecuteZoom(e, eMouseFunction.ZoomWindow);
        }

        /// <summary>
        /// The cast to MTGraph relies on CanExecute having limited the command to graph reports;
        /// for any other report the cast gives null.
        /// </summary>
        private void BoxZoomCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (CurrentReport as MTGraph).MouseFunction = eMouseFunction.ZoomWindow;
        }

        private void HorizonalZoomCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SetCanExecuteZoom(e, eMouseFunction.ZoomX);
        }

        private void HorizonalZoomCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (CurrentReport as MTGraph).MouseFunction = eMouseFunction.ZoomX;
        }

        private void VerticalZoomCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SetCanExecuteZoom(e, eMouseFunction.ZoomY);
        }

        private void VerticalZoomCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (CurrentReport as MTGraph).MouseFunction = eMouseFunction.ZoomY;
        }

        private void ZoomAllCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // IsReadOnly is not checked here, so Zoom All stays enabled on read-only graphs,
            // unlike the color and scale commands.
            e.CanExecute = CurrentReport != null && CurrentReport.Type == ReportType.Graph && !CurrentReport.IsLocked && !Secure.IsTrialExpired;
        }

        private void ZoomAllCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (CurrentReport as MTGraph).ZoomAll();
        }

        private void ApplyDefaultBackgroundColorCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When these conditions fail, CanExecute is never set and the command stays disabled.
            // When they hold, this handler also takes the snapshot that Restore and Preview use
            // later.
            if (IsCurrentReportOfType(ReportType.Graph) &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired)
            {
                e.CanExecute = true;

                // The brush and the Modified flag captured here are what Restore puts back and
                // what Preview keeps Modified at.
                oldBackgroundColor = (CurrentReport as MTGraph).BackgroundBrush;
                oldModified = CurrentReport.Modified;
            }
        }

        private void ApplyBackgroundColorCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            BrushValueCommandParameter cp = e.Parameter as BrushValueCommandParameter;
            // Without a BrushValueCommandParameter the handler returns before setting CanExecute,
            // so the command stays disabled.
            if (cp == null)
                return;
            cp.Handled = true;

            if (IsCurrentReportOfType(ReportType.Graph) &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired)
            {
                e.CanExecute = true;

                // UpdatedValue hands the graph's current brush back through the parameter, so the
                // picker can show the color now in use.
                cp.UpdatedValue = (CurrentReport as MTGraph).BackgroundBrush;
            }
        }

        private void ApplyBackgroundColorCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            BrushValueCommandParameter cp = e.Parameter as BrushValueCommandParameter;
            MTGraph graph = CurrentReport as MTGraph;

            if (cp != null)
            {
                // Apply changes the brush, marks the graph modified and writes an audit entry.
                // Preview shows a candidate brush but resets Modified to the snapshot, so trying
                // colors does not mark the report changed. Restore returns both to the snapshot.
                switch (cp.Action)
                {
                    case ValueCommandParameterAction.Restore:
                        graph.BackgroundBrush = oldBackgroundColor;
                        graph.Modified = oldModified;
                        break;

                    case ValueCommandParameterAction.Apply:
                        graph.BackgroundBrush = (Brush)cp.Value;
                        graph.Modified = true;

                        // The audit trail is written only on Apply, never for previews or
                        // restores.
                        Secure.WriteToAuditTrail(
                            string.Format(AuditTrailRes.ChangedBackgroundColorOfGraphFormat, graph.Title));
                        break;

                    case ValueCommandParameterAction.Preview:
                        graph.BackgroundBrush = (Brush)cp.PreviewValue;
                        graph.Modified = oldModified;
                        break;
                }
            }
            else
                graph.BackgroundBrush = oldBackgroundColor;

            // Since this is a subcommand, we must set Handled to true to
            // notify the application that the action was not cancelled
            e.Handled = true;
        }

        private void ApplyUnitCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This check also needs a selected child channel, since a unit is applied to the
            // selection.
            e.CanExecute = CurrentReport != null &&
                CurrentReport.Children.Count > 0 &&
                CurrentReport.Children.SelectedItem != null &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired;
        }

        private void ApplyChannelGroupingCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CurrentReport != null &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired;
        }

        private void ManageValueLinesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph) && CurrentReport.Children.Count > 0 &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired;
        }

        private void ManageValueLinesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The open ItemManagementDialog is found by the type of its DataContext, so the
            // value-line dialog and the time-marker dialog can be open at the same time, but never
            // two of the same kind.
            ItemManagementDialog dlg = 
                Application.Current.Windows.OfType<ItemManagementDialog>().FirstOrDefault(
                    a => a.DataContext is ValueLinePropertiesVM);

            // Only allow one at a time
            if (dlg != null)
            {
                dlg.Activate();
                return;
            }

            ValueLinePropertiesVM viewModel = new ValueLinePropertiesVM(CurrentReport as MTGraph);
            dlg = new ItemManagementDialog() { DataContext = viewModel };

            // The view model is disposed only when the dialog closes, because it lives as long as
            // the modeless window.
            dlg.Closed += (s, e1) =>
            {
                viewModel.Dispose();
            };

            // Setting Owner keeps the modeless dialog above the main window.
            dlg.Owner = this;

            dlg.Show();
        }

        private void ManageTimeMarkersCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph, ReportType.Grid) && CurrentReport.Children.Count > 0 &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired;
        }

        private void ManageTimeMarkersCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ItemManagementDialog dlg =
                Application.Current.Windows.OfType<ItemManagementDialog>().FirstOrDefault(
                    a => a.DataContext is TimeMarkerCollectionManagementVM);

            // Only allow one at a time
            if (dlg != null)
            {
                dlg.Activate();
                return;
            }

            // The report is passed without a cast to MTGraph because this command is also enabled
            // for Grid reports.
            TimeMarkerCollectionManagementVM viewModel = new TimeMarkerCollectionManagementVM(CurrentReport);
            dlg = new ItemManagementDialog() { DataContext = viewModel };

            dlg.Closed += (s, e1) =>
            {
                viewModel.Dispose();
            };

            dlg.Owner = this;

            dlg.Show();
        }

        private void ApplyDefaultLineColorCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (IsCurrentReportOfType(ReportType.Graph) &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired)
            {
                MTGraph graph = CurrentReport as MTGraph;

                if (graph.Children.Count > 0 && graph.Children.SelectedItem != null)
                {
                    e.CanExecute = true;

                    // One color is stored for each selected provider, in the order of
                    // DGVAggregator.Selected. Restore pairs them up by index, so three selected
                    // providers give colors at indexes 0 to 2, and the selection must not change
                    // between snapshot and restore.
                    oldLineColors.Clear();

                    foreach (DataGraphProvider provider in graph.DGVAggregator.Selected)
                        oldLineColors.Add(provider.LineColor);

                    oldModified = CurrentReport.Modified;
                }
            }
        }

        private void ApplyLineColorCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            BrushValueCommandParameter cp = e.Parameter as BrushValueCommandParameter;
            if (cp == null)
                return;
            cp.Handled = true;

            if (IsCurrentReportOfType(ReportType.Graph) &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired)
            {
                e.CanExecute = true;

                // The aggregator exposes a Color, which is wrapped in a SolidColorBrush so that it
                // matches the brush-typed parameter.
                cp.UpdatedValue = new SolidColorBrush((CurrentReport as MTGraph).DGVAggregator.LineColor);
            }
        }

        private void ApplyLineColorCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            BrushValueCommandParameter cp = e.Parameter as BrushValueCommandParameter;
            MTGraph graph = CurrentReport as MTGraph;

            if (cp != null && graph != null)
            {
                switch (cp.Action)
                {
                    case ValueCommandParameterAction.Restore:
                        // Provider i gets back snapshot color i. Modified is then reset to its
                        // snapshot value.
                        for (int i = 0; i < graph.DGVAggregator.Selected.Count(); ++i)
                        {
                            graph.DGVAggregator.Selected.ElementAt(i).LineColor = oldLineColors[i];
                        }
                        graph.Modified = oldModified;
                        break;

                    case ValueCommandParameterAction.Apply:
                        // Apply and Preview set one color through the aggregator, while Restore
                        // sets each provider's own color.
                        graph.DGVAggregator.LineColor = ((cp.Value) as SolidColorBrush).Color;
                        graph.Modified = true;

                        // One audit entry is written for each selected channel, naming both the
                        // channel and the graph.
                        foreach (ViewStateBase channel in graph.Children.Where(a => a.IsSelected))
                        {
                            Secure.WriteToAuditTrail(
                                string.Format(AuditTrailRes.ChangedLineColorOfGraphChannelFormat, channel.Title, 
                                    graph.Title));
                        }
                        break;

                    case ValueCommandParameterAction.Preview:
                        graph.DGVAggregator.LineColor = ((cp.PreviewValue as SolidColorBrush).Color);
                        graph.Modified = oldModified;
                        break;
                }
            }
            else
            {
                // With no parameter or no graph, the line colors are put back from the snapshot
                // and Modified is left unchanged.
                for (int i = 0; i < graph.DGVAggregator.Selected.Count(); ++i)
                {
                    graph.DGVAggregator.Selected.ElementAt(i).LineColor = oldLineColors[i];
                }
            }
            e.Handled = true;
        }

        private void Timeslice_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph) &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired;
        }

        private void TimesliceSelectTimeScale_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsCurrentReportOfType(ReportType.Graph) &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                CurrentReport.Children != null &&
                CurrentReport.Children.DateRangeVM.Visible &&
                !Secure.IsTrialExpired;
        }

        private void TimesliceSelectTimeScale_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MTGraph graph = CurrentReport as MTGraph;
            if (graph == null)
                return;

            // The visible X range is in ticks. It is used as the slice only when no selected
            // channel has readings.
            DataRect visible = graph.Chart.Visible;

            long ticksMinValue = DateTime.MinValue.Ticks;
            long ticksMaxValue = DateTime.MaxValue.Ticks;

            // The X bounds are limited to the tick range DateTime accepts, so the DateTime
            // constructors below get a valid tick count even when the chart is zoomed far out.
            long startTicks = Math.Min((long) visible.XMin.Clamp(ticksMinValue, ticksMaxValue), ticksMaxValue);
            long endTicks = Math.Min((long) visible.XMax.Clamp(ticksMinValue, ticksMaxValue), ticksMaxValue);

            DateTime startDateTime = new DateTime(startTicks, DateTimeKind.Utc);
            DateTime endDateTime = new DateTime(endTicks, DateTimeKind.Utc);

            // The full selection is kept for Zoom, but only channels with readings decide the time
            // span.
            ViewStateBase[] vs = graph.Children.Where(a => a.IsSelected).ToArray();
            ViewStateBase[] withReadings = vs.Where(a => a.Time.Count > 0).ToArray(); // a channel without readings has no times to span

            if (withReadings.ArrayAny())
            {
                // The span runs from the earliest first reading to the latest last reading across
                // the selected channels. For example, channels covering 10:00–11:00 and
                // 10:30–12:00 give 10:00–12:00.
                startDateTime = withReadings.Min(a => a.Time.First().ToUniversalTime()); // the slice is given in UTC, as Zoom All gives it
                endDateTime = withReadings.Max(a => a.Time.Last().ToUniversalTime());
            }

            // Every selected channel is passed, including those without readings.
            graph.Children.DateRangeVM.Zoom(startDateTime, endDateTime, vs);
        }

        private void SetScale_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (IsCurrentReportOfType(ReportType.Graph))
            {
                MTGraph graph = CurrentReport as MTGraph;
                // Scaling is blocked only when the vertical axis is locked and the horizontal axis
                // is autoscrolling at the same time. Either condition alone still allows it.
                e.CanExecute = graph.Children.Count > 0 && !graph.IsLocked && !graph.IsReadOnly &&
                    (!graph.IsVerticalLocked || !graph.IsHorizontalAutoscrolling) &&
                    !Secure.IsTrialExpired;
            }
        }

        private void SetScale_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Window dlg = new GraphScaleDialog(CurrentReport as MTGraph) { Owner = this };
            dlg.ShowDialog();
        }

        private void LockVertical_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The checkable parameter carries the lock state to the toggle control. A parameter of
            // the wrong type leaves the command disabled.
            ICheckableCommandParameter cp = e.Parameter as ICheckableCommandParameter;
            if (cp == null)
                return;
            cp.Handled = true;

            if (IsCurrentReportOfType(ReportType.Graph) &&
                !CurrentReport.IsLocked &&
                !CurrentReport.IsReadOnly &&
                !Secure.IsTrialExpired)
            {
                e.CanExecute = true;
                cp.IsChecked = (CurrentReport as MTGraph).IsVerticalLocked;
            }
            else
                cp.IsChecked = false;
        }

        private void LockVertical_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MTGraph graph = CurrentReport as MTGraph;
            if (graph == null)
                return;

            // The command toggles the lock: each execution flips the vertical axis between locked
            // and unlocked.
            if (graph.IsVerticalLocked)
                graph.UnlockVerticalAxis();
            else
                graph.LockVerticalAxis();
        }

        #endregion
    }
}
