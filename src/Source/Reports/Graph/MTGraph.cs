/*
 * Keeps a time-based chart in step with the report's dataset views. Each added view gets a line
 * provider, and views with a unit also get a vertical axis, which is shared by views whose units
 * match. Provider and view property events keep the selected line, the axis colour and unit, the
 * ticks and the axis visibility up to date. Horizontal labels are formatted from the datasets'
 * reading rates and switch between one-line and two-line layouts as the chart height changes.
 * Command handlers switch mouse modes and add annotations, and are blocked while the report is
 * locked, read-only or the trial has expired.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Linq;
using System.Printing;
using System.Xml.Serialization;
using System.Data;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using VelleNix.Units;

using LORRIRIA.Reports.Grid.Models;
using LORRIRIA.Reports.Grid;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Remoting.Contexts;

namespace LORRIRIA.Reports.Graph
{
	public partial class MTGraph : MTReport
    {
        /// <summary>
        /// Decides whether an axis can carry a line with these units. It accepts an identical base
        /// unit and an equal display unit, or an identical base unit where the axis display unit,
        /// the base unit and the requested display unit all share one unit type.
        /// </summary>
        private bool MatchesUnits(AxisInfo info, Unit baseUnit, Unit displayUnit)
        {
            if (info.BaseUnit == baseUnit && info.DisplayUnit.Equals(displayUnit))
                return true;
            else if (info.BaseUnit == baseUnit && info.DisplayUnit.Type == displayUnit.Type && info.BaseUnit.Type == displayUnit.Type)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Switches labels with hysteresis. Take a 30 px axis: at a chart height of 100, which is
        /// below 120, labels go to one line and the threshold is stored as 120. Heights such as 110
        /// keep that layout, and only a height above 120 restores the two-line labels.
        /// </summary>
        private void RecalculateLabels()
        {
            string timeDateString = string.Empty;
            var horAxis = (HorizontalAxis)_chart.MainHorizontalAxis;
            // The other branch stays idle until the chart is taller than the stored threshold, not
            // merely taller than the current 4× axis height. This stops the layout flickering
            // around the boundary.
            if (_chart.ActualHeight < horAxis.ActualHeight * 4)
            {
                if (!_smallHeight)
                {
                    _smallHeight = true;
                    _hysteresisHeight = horAxis.ActualHeight * 4;
                    // The format string is captured once in the closure, so later reading-rate
                    // changes only take effect the next time the formatter is replaced.
                    timeDateString = GetLabelFormat(false);
                    horAxis.LabelProvider.CustomFormatter = l =>
                    {
                        try
                        {
                            // The tick is read as DateTime ticks in UTC and shown in local time.
                            // An out-of-range tick or a bad format yields an empty label instead
                            // of an exception.
                            return string.Format(timeDateString, new DateTime((long)(double)l.Tick, DateTimeKind.Utc).ToLocalTime());
                        }
                        catch
                        {
                            return "";
                        }
                    };
                    // Returning here skips the restore check in the same call, just after the
                    // layout was switched.
                    return;
                }
            }
            if (_chart.ActualHeight > _hysteresisHeight && _smallHeight)
            {
                _smallHeight = false;
                timeDateString = GetLabelFormat(true);
                horAxis.LabelProvider.CustomFormatter = l =>
                {
                    try
                    {
                        return string.Format(timeDateString, new DateTime((long)(double)l.Tick, DateTimeKind.Utc).ToLocalTime());
                    }
                    catch
                    {
                        return "";
                    }
                };
            }
        }

        /// <summary>
        /// Builds a composite format whose specifier holds the time part, a separator and the short
        /// date. With a time base of HH:mm, a space and a date of MM/dd/yy, the result is {0:HH:mm
        /// MM/dd/yy}.
        /// </summary>
        private string GetLabelFormat(bool useNewlines)
        {
            string timeString = string.Empty;
            // Braces are doubled because this text is itself passed through string.Format, which
            // leaves single braces behind.
            string defaultFormat = "{{0:{0}{2}{1}}}";
            if (LORRIRIA.Properties.Settings.Default.ShowTimeZone)
                defaultFormat += " {{0:zzz}}";
            // The time part depends on the reading rates of every loaded dataset, so it has to be
            // rebuilt when datasets are added or removed.
            string timeBase = GetTimeBaseString(Children.Datasets.Select(ss => ss.ReadingRate.Seconds));
            return string.Format(defaultFormat, timeBase, Helpers.GetShortDateFormat(), useNewlines ? Environment.NewLine : " ");
        }

        /// <summary>
        /// Returns the plotter of the first axis whose units match under MatchesUnits, or null when
        /// no axis fits.
        /// </summary>
        internal Plotter2D GetPlotterFromBaseUnit(Unit baseUnit, Unit displayUnit)
        {
            var first = axes.FirstOrDefault(xx => MatchesUnits(xx, baseUnit, displayUnit));
            if (first != null)
                return first.Plotter;
            return null;
        }

        void chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RecalculateLabels();
        }

        protected override void ViewStateAdded(IList<LORRIRIA.Reports.DSViewStates.ViewStateBase> addedViews)
        {
            // The header grouping is copied only when the added views make up the whole child set,
            // as when a saved report is loaded at once.
            if (addedViews != null && addedViews.Count > 0 && addedViews.Count == Children.Count)
                Children.HeaderMode = addedViews[0].HeaderMode; // the grouping the channels were saved with, as the grid takes it
            base.ViewStateAdded(addedViews);
            // Replace the range control if it is bound to another date range
            var theRange = _chart.Children.OfType<VerticalRange>().FirstOrDefault();

            // If it's null, don't worry about it, that means it's deserializing
            if (theRange != null && Children.DateRangeVM != theRange.DataContext)
            {
                // The range control is bound to one date-range view model, so a new control is
                // created rather than rebinding the existing one.
                _chart.Children.Remove(theRange);
                _chart.Children.Add(new VerticalRange(Children.DateRangeVM));
            }

            if (addedViews == null)
                return;

            foreach (var view in addedViews)
            {
                // Providers already built during deserialization are reused and taken out of the
                // pending list, so each of them is attached only once.
                if (_tempDeserializationProviders.Select(pp => pp.View).Contains(view))
                {
                    var provider = _tempDeserializationProviders.First(pp => pp.View == view);
                    provider.ParentGraph = this;
                    AddProvider(provider);
                    _tempDeserializationProviders.Remove(provider);
                }
                else
                {
                    // line color default to black in case it errors out.
                    System.Windows.Media.Color lineColor;
                    // Only dataset views take their colour from the unit preferences. Other views,
                    // and units with no preference entry, are drawn in black.
                    if (view is DatasetViewState)
                    {
                        var unitItem = Preferences.Units.FirstOrDefault(uu => uu.Unit == view.Unit);
                        lineColor = unitItem != null ? unitItem.Color.Color : System.Windows.Media.Colors.Black;
                    }
                    else
                    {
                        lineColor = System.Windows.Media.Colors.Black;
                    }
                    var provider = new DataGraphProvider(this, view) { LineColor = lineColor };
                    AddProvider(provider);
                }
            }

            // Runs after all providers exist, because the time base depends on every dataset's
            // reading rate.
            UpdateTimeBase();
        }

        private void AddProvider(DataGraphProvider p)
        {
            // Handlers are attached before the duplicate check.
            p.GraphSelectionChanged += source_GraphSelectionChanged;
            p.PropertyChanged += provider_PropertyChanged;

            if (!Providers.Contains(p))
            {
                Providers.Add(p);
                // if the unit is none, we don't want a unit axis
                if (p.View.Unit != VelleNix.Units.None.Instance)
                {
                    AddVerticalAxis(p);

                    // need to update the ticks here because the graph is not in the UI thread
                    // and therefore is not updated.
                    foreach (var dgp in Providers.Where(xx => xx.View.Unit == VelleNix.Units.None.Instance))
                    {
                        UpdateTicks(dgp);
                        dgp.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Order matters here. Selection is cleared and events are unhooked before Detach, so the
        /// axis stops pushing updates to a line that is being removed. The provider then leaves the
        /// list and its axis before the axis itself is dropped.
        /// </summary>
        private void RemoveProvider(DataGraphProvider p)
        {
            if (p == SelectedGraph)
                SelectedGraph = null;

            p.GraphSelectionChanged -= source_GraphSelectionChanged;
            p.PropertyChanged -= provider_PropertyChanged;
            
            //  This will stop any updates coming the axis while the graph is being removed.
            p.Detach();
            Providers.Remove(p);

            var info = axes.FirstOrDefault(xx => MatchesUnits(xx, p.View.BaseUnit, p.View.DisplayUnit));
            if (info != null)
            {
                info.Providers.Remove(p);
            }

            RemoveVerticalAxis(p, false);

            // necessary for serialization to not save old flags
            if (p.View as DatasetViewState is DatasetViewState view)
                view.CoolingFlags.Clear();

            // doing this with a cleared IsDisposed property allows graphs without axes to clear out
            // the ticks.
            if (!IsDisposed)
            {
                // need to update the ticks here because the graph is not in the UI thread
                // and therefore is not updated.
                foreach (var dgp in Providers.Where(xx => xx.View.Unit == VelleNix.Units.None.Instance))
                {
                    UpdateTicks(dgp);
                    dgp.Refresh();
                }
            }
        }

        protected override void ViewStateRemoved(IList<LORRIRIA.Reports.DSViewStates.ViewStateBase> removedViews)
        {
            foreach (var view in removedViews)
            {
                // Every removed view is expected to have a provider; First throws if one is
                // missing.
                var provider = Providers.First(pp => pp.View == view);
                RemoveProvider(provider);
            }
            // The first remaining line becomes the selection, or nothing when none remain.
            SelectedGraph = Providers.Count > 0 ? Providers[0] : null;

            UpdateTimeBase();

            base.ViewStateRemoved(removedViews);
        }

        private void provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "View":
                    if (SelectedGraph == sender)
                        UpdateSelectedGraph();
                    var senderProvider = sender as DataGraphProvider;
                    // A math channel may change units when its inputs change, so it is moved onto
                    // the axis that matches its new units.
                    var math = senderProvider.View as LORRIRIA.Reports.DSViewStates.ViewStateMathChannel;
                    if (math != null)
                    {
                        var matchAxis = axes.FirstOrDefault(xx => MatchesUnits(xx, math.BaseUnit, math.DisplayUnit));
                        if (matchAxis != null)
                        {
                            senderProvider.Plotter = matchAxis.Plotter;
                        }
                        else // match didn't work out, maybe the channel should have its own axis?
                        {
                            // With no matching axis, a channel that has datasets gets its own
                            // axis. An empty channel may instead cause its old axis to be removed.
                            if (math.Datasets.Count > 0)
                            {
                                AddVerticalAxis(senderProvider);
                            }
                            else
                            {
                                // if there is no axis but there are datasets loaded, update the given
                                // axis if it doesn't need to disappear. If it does need to disappear
                                // remove it from the graph
                                if (matchAxis == null)
                                    matchAxis = axes.FirstOrDefault(xx => MatchesUnits(xx, senderProvider.View.BaseUnit, senderProvider.View.DisplayUnit));
                                if (matchAxis != null)
                                {
                                    // The axis survives while any visible line on it is either a
                                    // plain view or a math channel with datasets.
                                    if (!matchAxis.Providers.Any(a => a.Visible && (!(a.View is LORRIRIA.Reports.DSViewStates.ViewStateMathChannel) || (a.View as LORRIRIA.Reports.DSViewStates.ViewStateMathChannel).Datasets.Count > 0)))
                                        RemoveVerticalAxis(matchAxis, true);
                                }
                            }
                        }
                    }

                    var own = axes.FirstOrDefault(a => a.Providers.Contains(senderProvider));
                    // The axis display unit is changed only when every line on it now uses the
                    // sender's unit, so mixed-unit axes keep their current labelling.
                    if (own != null && senderProvider.View.Unit != null && own.Providers.All(a => Equals(a.View.Unit, senderProvider.View.Unit)))
                        own.DisplayUnit = senderProvider.View.Unit; // an axis is labelled and ticked in the unit its lines are shown in

                    // Recalculate the ticks since the view has changed
                    foreach (var graph in Providers)
                    {
                        UpdateTicks(graph);
                        graph.Refresh();
                    }
                    break;
                case "LineColor":
                    if (SelectedGraph == sender)
                        SetVerticalAxis(); // the axis takes the selected line's colour
                    break;
                case "Modified":
                    if (sender is IReportModifications && ((IReportModifications)sender).Modified)
                        UpdateLastUser();
                    break;
                case "Visible":
                    var provider = sender as DataGraphProvider;
                    if (provider != null)
                    {
                        if (provider.Visible)
                        {
                            // Showing a line restores its axis. If the line is selected, that
                            // axis's ticks are made visible as well.
                            AddVerticalAxis(provider);
                            if (SelectedGraph == provider)
                            {
                                var info = axes.FirstOrDefault(xx => MatchesUnits(xx, provider.View.BaseUnit, provider.View.DisplayUnit));
                                if (info != null)
                                {
                                    UpdateVerticalTicksVisible(info);
                                }
                            }
                        }
                        // graph is not visible, and there are no possible visible views
                        else if (!provider.Visible && !Providers.Any(xx => xx.Visible == true))
                        {
                            this.RemoveVerticalAxis(provider, true);
                        }
                    }
                    break;
            }
        }

        protected override void OnViewPropertyChanged(LORRIRIA.Reports.DSViewStates.ViewStateBase view,
            PropertyChangedEventArgs args)
        {
            if (args.PropertyName == DSViewStates.ViewStateBase.PropIsSelected)
            {
                // A newly selected view becomes the cursor line, and the cursor and axis follow
                // it.
                if (view.IsSelected)
                {
                    // update current graph
                    _cursorGraph = Providers.FirstOrDefault(pp => pp.View == view);
                    UpdateSelectedGraph();
                }
                else if (SelectedGraph == null)
                {
                    // If sensor selection disabled and SelectedGraph becomes null
                    return;
                }
                // Only un-select graph views if the cursor graph selected changed
                else if (view == SelectedGraph.View                     // selected view is the cursor one
                      && view.IsSelected == false)                      // no longer selected
                {
                    // select the new one (if not new, select existing one)
                    SelectedGraph = Providers.FirstOrDefault(dd => dd.View.IsSelected);
                }
            }
            base.OnViewPropertyChanged(view, args);
        }

        void source_GraphSelectionChanged(object sender, GraphSelectionChangedEventArgs e)
        {
            var senderProvider = sender as DataGraphProvider;
            // The selected point index is copied from the clicked line before the selection is
            // changed.
            if (e.Index != SelectedIndex)
            {
                SelectedIndex = e.Index;
            }
            if (senderProvider != SelectedGraph)
            {
                Console.WriteLine("DataGraphProviderCollection changed, but no graph view was clicked!");
                SelectedGraph = senderProvider;
            }
            // if we are setting sensors between graphs and tables, but the cursor
            // was in a graph, get that back to selected
            foreach (var ss in Children.Where(val => val != _cursorGraph.View))
                ss.IsSelected = false;
            senderProvider.View.IsSelected = true;
        }
        
        void UpdateSelectedGraph()
        {
            // don't really want too many things here, just the cursor info
            // mostly for performance.

            SetCursor();

            // Set the vertical axis for the "cursor" graph
            SetVerticalAxis();

            // The shared thickness control follows the selected line only when exactly one view is
            // selected.
            if (Providers.Count(aa => aa.View.IsSelected) == 1 && SelectedGraph != null)
            {
                DGVAggregator.LineThickness = SelectedGraph.LineThickness;
            }
        }

        protected override void Lock()
        {
            base.Lock();
            ToggleTimeslices(false);
        }

        protected override void Unlock()
        {
            base.Unlock();
            ToggleTimeslices(true);
        }

        /// <summary>
        /// Called from Lock and Unlock, so time slices can be dragged only while the report is
        /// unlocked.
        /// </summary>
        private void ToggleTimeslices(bool enabled)
        {
            // Timeslices can only be dragged while the graph is unlocked
            if (_chart != null)
            {
                foreach (var vr in _chart.Children.OfType<VerticalRange>())
                    vr.CanDrag = enabled;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Not necessary")]
        public override void Dispose()
        {
            // Event handlers are detached so that the collections and view objects no longer call
            // back into this graph.
            if (Children?.UnitView != null)
                Children.UnitView.PropertyChanged -= UnitView_PropertyChanged;

            // Removal iterates over a copy so the collection is not modified while it is being
            // enumerated.
            foreach (ValueLine line in ValueLines.ToArray())
            {
                ValueLines.Remove(line);
            }
            TimeMarkerCollections.CollectionChanged -= TimeMarkerCollections_CollectionChanged;

            if (_aggregator != null)
            {
                _aggregator.Dispose();
            }

            // The base class is disposed last, after this graph has released its own subscriptions
            // and the aggregator.
            base.Dispose();
        }
        #region COMMANDS

        /// <summary>
        /// Every mouse-mode command shares the same gate: the report must be unlocked and the trial
        /// not expired.
        /// </summary>
        private bool SelectCommand_CanExecute(object sender)
        {
            return (IsLocked == false && Security.Secure.IsTrialExpired == false);
        }

        private void SelectCommand_Executed(object sender)
        {
            // just need to select the given graph
            this.MouseFunction = eMouseFunction.Default;
        }

        private bool BoxZoomCommand_CanExecute(object sender)
        {
            return (IsLocked == false && Security.Secure.IsTrialExpired == false);
        }

        private void BoxZoomCommand_Executed(object sender)
        {
            this.MouseFunction = eMouseFunction.BoxZoom;
        }

        private bool HorZoomCommand_CanExecute(object sender)
        {
            return (IsLocked == false && Security.Secure.IsTrialExpired == false);
        }

        private void HorZoomCommand_Executed(object sender)
        {
            this.MouseFunction = eMouseFunction.HorizontalZoom;
        }

        private bool VertZoomCommand_CanExecute(object sender)
        {
            return (IsLocked == false && Security.Secure.IsTrialExpired == false);
        }

        private void VertZoomCommand_Executed(object sender)
        {
            this.MouseFunction = eMouseFunction.VerticalZoom;
        }

        private bool ZoomAllCommand_CanExecute(object sender)
        {
            return (IsLocked == false && Security.Secure.IsTrialExpired == false);
        }

        private void ZoomAllCommand_Executed(object sender)
        {
            ZoomAll();
        }

        private bool AddAnnotationToPointCommand_CanExecute(object sender)
        {
            // Requires exactly one selected item with a selected point that has no annotation yet.
            if (IsLocked == false && IsReadOnly == false
                && Children != null
                && Children.SelectedItems != null
                && Children.SelectedItems.Length == 1
                && Children.SelectedItem.SelectedIndex > -1
                && !Children.SelectedItem.Annotations.ContainsKey(Children.SelectedItem.SelectedIndex)
                && LORRIRIA.Security.Secure.IsTrialExpired == false)
                return true;
            else
                return false;
        }

        private void AddAnnotationToPointCommand_Executed(object sender)
        {
            var children = Children;
            if (children.Count < 1)
                return;

            // Checked again at run time, so a point never gets a second annotation.
            if (!children.SelectedItem.Annotations.ContainsKey(children.SelectedItem.SelectedIndex))
                children.SelectedItem.Annotations.Add(children.SelectedItem.SelectedIndex, new VSAnnotation(children.SelectedItem.SelectedIndex));
        }

        private bool AddAnnotationToGraphCommand_CanExecute(object sender)
        {
            if (IsLocked == false && IsReadOnly == false
                && LORRIRIA.Security.Secure.IsTrialExpired == false)
                return true;
            else
                return false;
        }

        private void AddAnnotationToGraphCommand_Executed(object sender)
        {
            GraphAnnotation annotation = new GraphAnnotation();
            // The annotation is placed where the mouse is, converted from screen coordinates to
            // data (viewport) coordinates.
            annotation.Position = Chart.Transform.ScreenToViewport(Mouse.GetPosition(Chart.CentralGrid));
            Annotations.Add(annotation);
        }

        private bool SetScaleCommand_CanExecute(object sender)
        {
            if (IsLocked == false && IsReadOnly == false
                && Children != null
                && Children.Count > 0
                && (IsVerticalLocked == false || IsHorizontalAutoscrolling == false)
                && LORRIRIA.Security.Secure.IsTrialExpired == false)
                return true;
            else
                return false;
        }

        private void SetScaleCommand_Executed(object sender)
        {
            Window scaleDialog = new GraphScaleDialog(this);
            scaleDialog.Owner = Application.Current.MainWindow;
            scaleDialog.ShowDialog();
        }

        private bool ToggleLockVerticalCommand_CanExecute(object sender)
        {
            if (IsLocked == false && IsReadOnly == false
                && LORRIRIA.Security.Secure.IsTrialExpired == false)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Switches the vertical lock to the opposite of its current state.
        /// </summary>
        private void ToggleLockVerticalCommand_Executed(object sender)
        {
            if (IsVerticalLocked)
                UnlockVerticalAxis();
            else
                LockVerticalAxis();
        }

        private bool ToggleHorizontalAutoscrollCommand_CanExecute(object sender)
        {
            // The realtime list is copied once, so the nested match below does not enumerate the
            // source again for every provider.
            List<RealtimeDataset> realTimeDatasets = RealtimeAlarming.RealtimeDatasets.ToList();
            // Auto-scroll is offered only when at least one line's dataset matches a realtime
            // dataset by its legacy id.
            return (IsLocked == false && IsReadOnly == false
                && Providers.Any(xx => realTimeDatasets.Any(yy => yy.LegacyDatasetId == xx.Dataset?.LegacyDatasetId))
                && LORRIRIA.Security.Secure.IsTrialExpired == false);
        }
      

        #endregion // COMMANDS
    }
}
