/*
 * Manages the vertical axes of the graph report. Each AxisInfo in axes ties one base unit to its
 * own DependentPlotter layered on the main chart, which holds a NumericAxis, a title and a
 * navigation element placed left or right. AddVerticalAxis either attaches a DataGraphProvider to
 * the axis already keyed by its view's base unit or builds a new plotter, alternating sides
 * through lastPlacement. RemoveVerticalAxis hides or drops an axis and passes the grid ticks to
 * the first visible one. Tick spacing comes from the Normaliser entry for the unit, and tick
 * labels, cursor text and time labels are all mapped through the selected graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using VelleNix;
using VelleNix.Units;
using Microsoft.Research.DynamicDataDisplay.Charts;
using System.Windows.Input;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using System.Windows.Controls.Primitives;
using MTControls;
using LORRIRIA.Reports.DSViewStates;


namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// An MTGraph holds a Dynamic Data Display chart, which graphs DataSets.
    /// This reports on a list Datasets with 1 or more axes
    /// </summary>
    public partial class MTGraph : MTReport
    {
        /// <summary>
        /// Only one plotter draws vertical grid ticks at a time: every plotter in axes is switched
        /// off first, then the given axis is switched back on, so overlapping grids never stack.
        /// </summary>
        private void UpdateVerticalTicksVisible(AxisInfo axis)
        {
            axes.Select(a => (ChartPlotter)a.Plotter).ForEach(p => p.AxisGrid.DrawVerticalTicks = false);
            ((ChartPlotter)axis.Plotter).AxisGrid.DrawVerticalTicks = true;
        }

        /// <summary>
        /// Autoscales once per entry in axes, in list order, passing each axis's base unit type;
        /// axes whose base units share a type lead to repeated calls for that type.
        /// </summary>
        private void AutoscaleAllAxes()
        {
            UnitType type = UnitType.None;
            ValueUnitStyle style = Preferences.Units;
            foreach (var ax in axes)
            {
                type = ax.BaseUnit.Type;
                AutoscaleAxisOfType(type);
            }
        }

        /// <summary>
        /// Finds the axis whose BaseUnit matches the provider view's ViewBaseUnit and copies the
        /// Normaliser resolution, gain and offset for that axis's display unit base into its ticks
        /// provider. It returns silently when no such axis exists or the Normaliser has no entry
        /// for the unit, which leaves the current tick settings in place.
        /// </summary>
        internal void UpdateTicks(DataGraphProvider provider)
        {
            var info = axes.FirstOrDefault(ax => ax.BaseUnit == provider.View.ViewBaseUnit);
            if (info == null)
            {
                return;
            }

            if (Normaliser.ContainsUnit(info.DisplayUnit))
            {
                info.TicksProvider.MinStep = Normaliser[info.DisplayUnit.Base].Resolution;
                info.TicksProvider.Gain = Normaliser[info.DisplayUnit.Base].Gain;
                info.TicksProvider.Offset = Normaliser[info.DisplayUnit.Base].Offset;
            }
        }

        /// <summary>
        /// Sides alternate: if the last visible axis went Right, a new or revealed axis goes Left,
        /// and the reverse. The axis is looked up by the view's base unit, while any axis keyed by
        /// the view's current display unit drops this graph first so that a graph is not listed
        /// under two axes.
        /// </summary>
        private void AddVerticalAxis(DataGraphProvider graph)
        {
            AxisPlacement newPlacement = lastPlacement == AxisPlacement.Right ? AxisPlacement.Left : AxisPlacement.Right;
            AxisInfo info = axes.FirstOrDefault(ax => ax.BaseUnit == graph.View.ViewBaseUnit);
            var infoToRemove = axes.FirstOrDefault(ax => ax.BaseUnit == graph.View.Unit);
            if (infoToRemove != null)
            {
                infoToRemove.Providers.Remove(graph);
            }


            //If there is already an existing axis set the placement
            if (info != null)
            {
                //Check if it is visible if it is move it to the current newPlacement
                //This will push any visible axes out to either side
                if (graph.Visible && info.Plotter.Visibility != Visibility.Visible)
                {
                    info.Axis.Placement = newPlacement;
                    info.Title.Placement = newPlacement;
                    info.Navigation.Placement = newPlacement;
                    info.Plotter.Visibility = info.Axis.Visibility = info.Title.Visibility = info.Plotter.MainVerticalAxisVisibility = Visibility.Visible;
                    lastPlacement = newPlacement;
                }

                //If the axis does not already contain the graph being added, set it's datasource
                if (!info.Providers.Contains(graph))
                {
                    graph.Plotter = info.Plotter;
                    var unit = info.DisplayUnit;
                    var view = graph.View as DatasetViewState;
                    // Dataset views on a rate axis get the result of Clone() rather than the
                    // axis's own DisplayUnit object. Every other view shares the DisplayUnit
                    // reference.
                    if (unit is RateUnit && view != null)
                    {
                        graph.View.Unit = (unit as RateUnit).Clone();
                    }
                    else
                    {
                        graph.View.Unit = info.DisplayUnit;
                    }

                    // Gain and offset must be refreshed from the new unit before UpdateTicks and
                    // before the graph is counted among the axis providers.
                    graph.UpdateGainOffset();
                    this.UpdateTicks(graph);
                    info.Providers.Add(graph);
                }

                //Update the axis so that the new grawph displays correctly.
                info.Plotter.UpdateLayout();
                info.Axis.ForceUpdate();
            }
            else
            {
                // No axis exists for this base unit yet, so the ticks of every provider already
                // showing the same display unit are refreshed first.
                foreach (var grph in Providers.Where(p => p.View.Unit == graph.View.Unit))
                {
                    UpdateTicks(grph);
                }

                //If the vertical axis doesn't already exist, create it.
                NumericAxis axis = new NumericAxis();
                axis.Background = Brushes.Transparent;
                var ticks = new MTNumericTicksProvider();
                VerticalAxisTitle newTitle = new VerticalAxisTitle();
                newTitle.Background = Brushes.Transparent;
                AxisNavigation newNav = new AxisNavigation();
                axis.LabelProvider.SetCustomFormatter(VerticalAxisCustomFormatter);
                axis.Foreground = graph.LineBrush;
                axis.AxisControl.TicksProvider = ticks;
                
                graph.UpdateGainOffset();
                // A unit the Normaliser does not know keeps the default settings of the new
                // MTNumericTicksProvider.
                if(graph.View != null && Normaliser.ContainsUnit(graph.View.Unit))
                {
                    ticks.MinStep = Normaliser[graph.View.Unit.Base].Resolution;
                    ticks.Gain = Normaliser[graph.View.Unit.Base].Gain;
                    ticks.Offset = Normaliser[graph.View.Unit.Base].Offset;
                }
                newTitle.Foreground = axis.Foreground;

                DependentPlotter newChart;

                // tempPlaces is consumed from the front as (placement, position) pairs for visible
                // graphs. leftNums and rightNums record the positions already used on each side,
                // so PositionAxis can slot the pair in order. Hidden graphs, or an empty or null
                // list, fall back to the alternating placement.
                if ((tempPlaces?.Count ?? 0) > 0 && graph.Visible)
                {
                    lastPlacement = tempPlaces[0].Item1;
                    newChart = AddAxisToPlotter(axis, newTitle, newNav, lastPlacement);
                    int pos = tempPlaces[0].Item2;
                    tempPlaces.RemoveAt(0);
                    if (lastPlacement == AxisPlacement.Left)
                    {
                        PositionAxis(axis, newTitle, newChart.LeftPanel, pos, leftNums);
                    }
                    else
                    {
                        // Title and axis are passed in opposite orders, so the title ends up
                        // outermost on both sides: title then axis in the left panel, axis then
                        // title in the right panel.
                        PositionAxis(newTitle, axis, newChart.RightPanel, pos, rightNums);
                    }
                }
                else
                {
                    newChart = AddAxisToPlotter(axis, newTitle, newNav, newPlacement);
                    if (graph.Visible)
                    {
                        // A hidden graph's axis takes a side but does not advance lastPlacement,
                        // so the next visible axis still alternates from the last visible one.
                        lastPlacement = newPlacement;
                    }
                }

                newChart.Viewport.Constraints.Add(new MaxSizeRestrictionMT());
                newChart.Viewport.Constraints.Add(new MinimalSizeXRestriction());
                var mathChannel = graph.View as ViewStateMathChannel;
                // A math channel with no datasets gets a collapsed axis even when the graph itself
                // is visible.
                newChart.Visibility = axis.Visibility = newTitle.Visibility = newChart.MainVerticalAxisVisibility = graph.Visible && (mathChannel == null || mathChannel.Datasets.Count > 0) ? Visibility.Visible : Visibility.Collapsed;
                graph.Plotter = newChart;
                newChart.AxisGrid.DrawVerticalTicks = false;

                //Add new axis info to the list and associate it with this graph
                info = new AxisInfo(graph.View.ViewBaseUnit, graph.View.Unit, newChart, axis, newTitle, newNav);
                info.Providers.Add(graph);

                //Select the deselect the graph to trigger updating the data source for the new axis's plotter and the data
                graph.View.IsSelected = true;
                graph.View.IsSelected = false;

                //Draw the new axis; set its data context to the info
                TextBlock block = new TextBlock();
                block.DataContext = info;
                block.TextAlignment = TextAlignment.Center;
                block.SetBinding(TextBlock.TextProperty, new CultureAwareBinding("DisplayUnitString"));
                newTitle.Content = block;
                newTitle.Refresh();

                //Insert the new info at the correct z-index
                int currentIndex = Providers.IndexOf(graph);
                if (currentIndex >= axes.Count)
                {
                    axes.Add(info);
                }
                else if (currentIndex >= 0)
                {
                    axes.Insert(currentIndex, info);
                }

                // Marking the new axis as default makes it the vertical axis its plotter uses.
                axis.IsDefaultAxis = true;

                //Set the binding for the context menu
                var binding1 = new CultureAwareBinding("GraphContextMenu") { Source = this };
                axis.SetBinding(DefaultContextMenu.PlotterContextMenuProperty, binding1);
                newTitle.SetBinding(DefaultContextMenu.PlotterContextMenuProperty, binding1);

                //set up the right click event
                axis.PreviewMouseRightButtonUp += axis_PreviewMouseRightButtonUp;
                newTitle.PreviewMouseRightButtonUp += newTitle_PreviewMouseRightButtonUp;

                // The new plotter follows the main chart's fit state. Otherwise it copies the
                // visible area of the first DependentPlotter child. Because newChart was already
                // added to the chart's children it can be that first child, which the inequality
                // check skips.
                if (Chart.Viewport.IsFittedToView)
                {
                    newChart.FitToView();
                }
                else
                {
                    var target = Chart.Children.OfType<DependentPlotter>().FirstOrDefault();
                    if (target != null && target != newChart)
                    {
                        newChart.Visible = target.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// The plotter is created with ScaleOnly conjunction and added to the chart before its
        /// elements, then the axis, title, navigation and AxisGrid are added as its children.
        /// </summary>
        private DependentPlotter AddAxisToPlotter(NumericAxis axis, VerticalAxisTitle title, AxisNavigation nav, AxisPlacement placement)
        {
            DependentPlotter newChart = new DependentPlotter();
            newChart.ConjunctionMode = ViewportConjunctionMode.ScaleOnly;
            _chart.Children.Add(newChart);
            axis.Placement = placement;
            title.Placement = placement;
            nav.Placement = placement;
            newChart.Children.AddMany(new IPlotterElement[] { axis, title, nav, newChart.AxisGrid });
            if (placement == AxisPlacement.Left)
            {
                //New AxisGrid and Ticks on left axis display incorrect on load, this is a workaround to make it display right
                axis.Placement = AxisPlacement.Right;
                axis.Placement = AxisPlacement.Left;
                title.Placement = AxisPlacement.Right;
                title.Placement = AxisPlacement.Left;
                nav.Placement = AxisPlacement.Right;
                nav.Placement = AxisPlacement.Left;
            }
            return newChart;
        }

        /// <summary>
        /// Moves an axis and its title within a side panel so that the axes stay ordered by the
        /// index values recorded in previousIndices, two panel children per axis. The loop stops at
        /// the first recorded index larger than index and inserts the pair after the pairs before
        /// it. For example, with [1, 4] and index 3, location becomes 0 after 1, then the pair is
        /// inserted at 2, after the first pair. An empty list or a largest index places the pair at
        /// the front or the end.
        /// </summary>
        private void PositionAxis(UIElement firstElement, UIElement secondElement, Panel panel, int index, List<int> previousIndices)
        {
            int count = panel.Children.Count;
            int location = -1;
            bool notAppended = false;

            panel.Children.Remove(firstElement);
            panel.Children.Remove(secondElement);

            foreach (var i in previousIndices)
            {
                if (index < i)
                {
                    if (location < 0)
                    {
                        // Both elements are inserted at the same position, so secondElement ends
                        // up before firstElement. The branches below keep the same order.
                        panel.Children.Insert(0, firstElement);
                        panel.Children.Insert(0, secondElement);
                    }
                    else
                    {
                        panel.Children.Insert(location + 2, firstElement);
                        panel.Children.Insert(location + 2, secondElement);
                    }
                    notAppended = true;
                    break;
                }
                location = location < 0 ? 0 : location + 2; // where the pair before starts: each axis is two elements
            }

            if (!notAppended)
            {
                if (location < 0)
                {
                    panel.Children.Insert(0, firstElement);
                    panel.Children.Insert(0, secondElement);
                }
                else
                {
                    panel.Children.Insert(panel.Children.Count, firstElement);
                    panel.Children.Insert(panel.Children.Count - 1, secondElement);
                }
            }

            // The list stays sorted, which the early break in the loop depends on.
            previousIndices.Add(index);
            previousIndices.Sort();
        }

        /// <summary>
        /// Right-clicking a title or axis opens the unit menu for that axis. Marking the event
        /// handled keeps the chart's own right-click handling from also running.
        /// </summary>
        void newTitle_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var info = axes.FirstOrDefault(ax => ax.Title == (VerticalAxisTitle)sender);
            if (info == null)
            {
                return;
            }
            SetContextMenu(info);
            e.Handled = true;
        }

        void axis_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var info = axes.FirstOrDefault(ax => ax.Axis == (NumericAxis)sender);
            if (info == null)
            {
                return;
            }
            SetContextMenu(info);
            e.Handled = true;
        }

        /// <summary>
        /// Called when the user right-clicks the semi-invisible box above the vertical axis
        /// </summary>
        void nav_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Only the left panel is hit-tested. The walk goes up the visual tree from the hit
            // element until it reaches a VerticalAxisTitle or a NumericAxis, and any other click
            // leaves info null.
            DependencyObject element = VisualTreeHelper.HitTest(_chart.LeftPanel, e.GetPosition(_chart.LeftPanel)).VisualHit;
            AxisInfo info = null;
            while (element != null)
            {
                if (element is VerticalAxisTitle)
                {
                    info = axes.FirstOrDefault(ax => ax.Title == (VerticalAxisTitle)element);
                    break;
                }
                else if (element is NumericAxis)
                {
                    info = axes.FirstOrDefault(ax => ax.Axis == (NumericAxis)element);
                    break;
                }
                element = Helpers.GetParentObject(element);
            }
            if (info == null)
            {
                return;
            }
            SetContextMenu(info);
            e.Handled = true;
        }

        private void SetContextMenu(AxisInfo info)
        {
            // Locked, read-only or trial-expired reports get no menu and keep their selection
            // unchanged.
            if (this.IsLocked || this.IsReadOnly || LORRIRIA.Security.Secure.IsTrialExpired)
            {
                return;
            }

            // The selection is replaced with exactly the graphs on this axis, so the unit commands
            // in the menu apply to them. ToArray copies each collection before the loop changes
            // the selection.
            foreach (var view in Children.ToArray())
            {
                view.IsSelected = false;
            }
            foreach (var graph in info.Providers.ToArray())
            {
                graph.View.IsSelected = true;
            }

            // The menu is rebuilt on every click from the current unit commands and opened
            // directly.
            info.Axis.ContextMenu = new ContextMenu() { ItemsSource = Children.UnitView.PotentialUnitCommands };
            info.Axis.ContextMenu.ItemContainerStyle = (Style)(System.Windows.Application.Current.Resources[global::ch.A(-1120423819)]);
            info.Axis.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// The axis is looked up, using the graph's display unit as the base unit, only when no
        /// provider in Providers still shows that unit. A null lookup still runs the reselection
        /// step in the overload.
        /// </summary>
        private void RemoveVerticalAxis(DataGraphProvider graph, Boolean isHiding)
        {
            var mathChannel = graph.View as ViewStateMathChannel;
            if (!Providers.Any(g => g.View.Unit == graph.View.Unit))
            {
                var info = axes.FirstOrDefault(ax => ax.BaseUnit == graph.View.Unit);
                RemoveVerticalAxis(info, isHiding);
            }
        }

        private void RemoveVerticalAxis(AxisInfo info, Boolean isHiding)
        {

            if (info != null)
            {
                // The freed side is stored as the opposite of lastPlacement, so the next
                // AddVerticalAxis reuses it. For example, removing a Right axis sets Left, and the
                // next new axis then goes Right.
                lastPlacement = info.Axis.Placement == AxisPlacement.Right ?
                  AxisPlacement.Left : AxisPlacement.Right;

                //If we are just hiding the vertical axis, hide it and return
                if (isHiding)
                {
                    // Hiding keeps the plotter and its AxisInfo in axes, so AddVerticalAxis can
                    // reveal it later. Removing clears and detaches the plotter and drops the
                    // AxisInfo.
                    info.Plotter.AxisGrid.DrawVerticalTicks = false;
                    info.Plotter.Visibility = Visibility.Hidden;
                    info.Plotter.MainVerticalAxisVisibility = Visibility.Collapsed;
                    info.Axis.Visibility = info.Title.Visibility = Visibility.Collapsed;
                }

                // Remove visible and hidden axes.
                else
                {
                    info.Plotter.Children.Clear();
                    _chart.Children.Remove(info.Plotter);
                    axes.Remove(info);
                }
            }

            //Select a new axis to display
            var lastAxis = axes.FirstOrDefault(a => a.Plotter.Visibility == Visibility.Visible);
            if (lastAxis != null)
            {
                lastAxis.Plotter.AxisGrid.UpdateLayout();
                lastAxis.Plotter.AxisGrid.DrawVerticalTicks = true;
                lastAxis.Axis.IsDefaultAxis = false;
                lastAxis.Axis.IsDefaultAxis = true;
            }
        }

        /// <summary>
        /// Tick labels on every vertical axis are formatted through the selected graph's
        /// Denormalise. With no selected graph, the labels are empty.
        /// </summary>
        private string VerticalAxisCustomFormatter(LabelTickInfo<double> tick)
        {
            return GetAxisValueMappingString(tick.Tick);
        }

        private string GetAxisValueMappingString(double value)
        {
            if (SelectedGraph == null)
            {
                return string.Empty;
            }
            return string.Format(global::ch.A(-1120423473), SelectedGraph.Denormalise(value));
        }

        private string GetCursorValueMappingString(double value)
        {
            if (SelectedGraph == null)
            {
                return string.Empty;
            }

            return SelectedGraph.Denormalise(value).ToString(SelectedGraph.View.ValueStringFormat); // a number pattern, as the other users take it

        }

        /// <summary>
        /// Label text on the time axis and the cursor's X text both convert a tick, counted in
        /// seconds from the selected graph's first log time, into a date and time. The format
        /// optionally gains a time zone part and is filled with the time base string built from
        /// every dataset's reading rate.
        /// </summary>
        void UpdateTimeBase()
        {
            string formatString = global::ch.A(-1120422823);
            if (LORRIRIA.Properties.Settings.Default.ShowTimeZone)
            {
                formatString += global::ch.A(-1120422826);
            }

            var TimeBaseString = MTReport.GetTimeBaseString(Children.Datasets.Select(a => a.ReadingRate.Seconds));
            var TimeDateString = string.Format(formatString, TimeBaseString, Helpers.GetShortDateFormat());
            ((HorizontalAxis)_chart.MainHorizontalAxis).LabelProvider.CustomFormatter = (a) => SelectedGraph == null ? string.Empty : GetTimeBaseString(TimeBaseString, TimeDateString, ((DataGraphProvider)SelectedGraph), this.SelectedGraph.Channel.FirstLog.Time.AddSeconds(a.Tick));
            _chart.MouseCursor.XTextMapping = (a) => SelectedGraph == null ? string.Empty : GetTimeBaseString(TimeBaseString, TimeDateString, ((DataGraphProvider)SelectedGraph), this.SelectedGraph.Channel.FirstLog.Time.AddSeconds(a));
        }

        /// <summary>
        /// After the formatters are rebuilt, the placement of the horizontal axis is switched to
        /// Top and back to Bottom so that its labels redraw.
        /// </summary>
        internal void ForceUpdateTimeLabels()
        {
            UpdateTimeBase();
            var axis = (HorizontalAxis)this._chart.MainHorizontalAxis;
            axis.Placement = AxisPlacement.Top;
            axis.Placement = AxisPlacement.Bottom;
        }

        /// <summary>
        /// With no selected graph, the cursor uses a fixed Y format and no mapping. Otherwise the
        /// unit label of the selected graph is appended to the format, and Y values are
        /// denormalised through that graph.
        /// </summary>
        private void SetCursor()
        {
            if (SelectedGraph == null)
            {
                _cursor.CustomYFormat = global::ch.A(-1120515579);
                _cursor.YTextMapping = null;
                return;
            }

            _cursor.CustomYFormat = global::ch.A(-1120512334) + SelectedGraph.View.Unit.Label;
            _cursor.YTextMapping = GetCursorValueMappingString;
        }

    }
}
