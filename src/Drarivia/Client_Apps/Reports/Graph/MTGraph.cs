/*
 * Keeps the chart's vertical axes, context menus and overlays in step with the report's data. When
 * a unit view's Unit changes, UnitView_PropertyChanged moves providers onto axes that share a
 * display unit, copies the normaliser's resolution, gain and offset into each tick provider, and
 * calls RemoveVerticalAxis for axes left empty or fully hidden. The handlers for value lines, time
 * marker collections and annotations attach or detach items, and the first two keep short lists of
 * recent items in the context menu through RearrangeContextItems. InitializeCommands builds that
 * menu, OnDeserialized restores viewports, lines and lock state after loading, and _chart_Loaded
 * does one-time setup when the chart first loads.
 */
#region Using Statements
using Microsoft.Research.DynamicDataDisplay;
using MTCommon.Extensions;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Charts.Shapes;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using MTControls.Dialogs;
using MTControls.Helpers;
using MTCommon;
using LORRIRIA.Helper_Classes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Threading;
using System.Windows;


#endregion
namespace LORRIRIA.Reports.Graph
{
    public partial class MTGraph : MTReport
    {

        #region Private Members

        /// <summary>
        /// Acts only when the Unit property changed and the child unit view has a non-null unit.
        /// UpdateSelectedGraph runs at the end whether or not any axis was touched.
        /// </summary>
        private void UnitView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            bool _didChange = false;
            if (e.PropertyName.Equals(nameof(DataGraphProvider.UnitsView.Unit)) && Children.UnitView.Unit != null)
            {
                // Loops over a copy of axes so that the AddVerticalAxis calls inside the loop can
                // change axes without disturbing this enumeration.
                foreach (AxisInfo info in new List<AxisInfo>(axes))
                {

                    // An axis with no provider whose unit has pressure set points is skipped
                    // entirely, including the re-axis step below.
                    var matching = info.Providers.Where(a => a.View.Unit.HasPressureSetPoints());
                    int count = matching.Count();
                    if (count == 0)
                        continue;
                    // The display unit is realigned only when every provider on the axis matches
                    // and they share one unit. For example, three providers all on the same unit
                    // give count 3 == 3 and one group, so the axis takes that unit. Two different
                    // units give two groups, and the realignment is skipped.
                    if (count == info.Providers.Count)
                    {
                        var groups = matching.DistinctBy(a => a.View.Unit);
                        if (groups.Count() < 2)
                        {
                            _didChange = true;
                            var first = matching.First();
                            info.DisplayUnit = first.View.Unit;
                            first.UpdateGainOffset();
                            // The check uses the unit, but the lookup uses its Base. The entry's
                            // resolution becomes the minimum tick step, and its gain and offset
                            // scale the tick labels.
                            if (Normaliser.ContainsUnit(info.DisplayUnit))
                            {
                                info.TicksProvider.MinStep = Normaliser[info.DisplayUnit.Base].Resolution;
                                info.TicksProvider.Gain = Normaliser[info.DisplayUnit.Base].Gain;
                                info.TicksProvider.Offset = Normaliser[info.DisplayUnit.Base].Offset;
                            }
                            foreach (var provider in matching)
                            {
                                provider.UpdateGainOffset();
                                provider.Refresh();
                            }
                        }
                    }

                    // Every provider in the graph whose unit equals this axis's display unit goes
                    // through AddVerticalAxis. ToArray takes a snapshot first.
                    foreach (DataGraphProvider provider in Providers.Where(a => a.View.Unit == info.DisplayUnit).ToArray())
                    {
                        var plotter = provider.Plotter;

                        AddVerticalAxis(provider);

                        _didChange = true;

                        // If AddVerticalAxis moved the provider onto a different plotter, the new
                        // plotter takes the old one's visible area, so the shown range carries
                        // over.
                        if (provider.Plotter != plotter)
                        {
                            provider.Plotter.Visible = plotter.Visible;
                        }
                    }
                    info.Plotter.UpdateLayout();

                }

                // Second pass over a snapshot, because RemoveVerticalAxis can change axes. An axis
                // with no providers is removed with false, one with only hidden providers is
                // removed with true, and any other axis gets its tick settings refreshed.
                if (_didChange)
                {
                    //fix tick labels
                    foreach (AxisInfo info2 in axes.ToArray())
                    {
                        if (info2.Providers.Count == 0)
                        {
                            RemoveVerticalAxis(info2, false);
                        }
                        else if (info2.Providers.Any(a => a.Visible))
                        {
                            if (Normaliser.ContainsUnit(info2.DisplayUnit))
                            {
                                info2.TicksProvider.MinStep = Normaliser[info2.DisplayUnit.Base].Resolution;
                                info2.TicksProvider.Gain = Normaliser[info2.DisplayUnit.Base].Gain;
                                info2.TicksProvider.Offset = Normaliser[info2.DisplayUnit.Base].Offset;
                            }
                        }
                        else
                        {
                            RemoveVerticalAxis(info2, true);
                        }
                        // When the main chart is fitted to view, each axis plotter is refitted as
                        // well, so the axes match the new data.
                        if (Chart.Viewport.IsFittedToView)
                        {
                            info2.Plotter.Viewport.FitToView();
                        }

                    }

                }
                UpdateSelectedGraph();

            }

        }

        #endregion

        #region Events and Event Handlers

        /// <summary>
        /// Runs once. It unsubscribes itself and sets _chartLoaded at the end. doZoom is cleared
        /// before zooming, so a pending zoom-all and autoscale happen only on this first load.
        /// </summary>
        private void _chart_Loaded(object sender, RoutedEventArgs e)
        {
            if (doZoom)
            {
                doZoom = false;
                ZoomAll();
                AutoscaleAllAxes();
            }

            // modify the menu items to look better for this plotter
            _chart.ContextMenu.ItemContainerStyleSelector = new ChartContextMenuItemStyleSelector();

            this._cursor.DeSelect();

            // Only the first visible axis draws vertical ticks. _chart_SizeChanged later finds
            // that axis by this flag.
            var tickAxis = axes.FirstOrDefault(a => a.Plotter.Visibility == Visibility.Visible);
            if (tickAxis != null)
                tickAxis.Plotter.AxisGrid.DrawVerticalTicks = true;

            // hacky fix for the plotter not setting the vertical
            // tick labels properly
            _chart.SizeChanged += _chart_SizeChanged;

            _chart.Loaded -= _chart_Loaded;
            _chartLoaded = true;
        }

        /// <summary>
        /// On every resize, forces the main horizontal axis and the one tick-drawing vertical axis
        /// to recompute their labels.
        /// </summary>
        private void _chart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _chart.MainHorizontalAxis.ForceUpdate();
            var tickAxis = axes.FirstOrDefault(a => a.Plotter.AxisGrid.DrawVerticalTicks);
            if (tickAxis != null)
                tickAxis.Axis.ForceUpdate();
        }

        /// <summary>
        /// Time marker collections need no per-item attach or detach, so both processing callbacks
        /// are null and only the menu entries change.
        /// </summary>
        private void TimeMarkerCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RearrangeContextItems(_timeMarkerCollectionCommands, TimeMarkerCollections, e.NewItems, e.OldItems, null, null, new Action<object>(ToggleTimeMarkerCollectionCommand_Executed));
        }

        /// <summary>
        /// Lists the marker collections of the report's list, which replaced the one the graph was made with.
        /// </summary>
        private void FollowTimeMarkerCollections()
        {
            // Removing the handler before adding it leaves exactly one subscription, however many
            // times this is called.
            TimeMarkerCollections.CollectionChanged -= TimeMarkerCollections_CollectionChanged;
            TimeMarkerCollections.CollectionChanged += TimeMarkerCollections_CollectionChanged;
            // A Reset event carries no new or old items, so only the fill step of
            // RearrangeContextItems runs. That step fills the menu from the current collection.
            TimeMarkerCollections_CollectionChanged(TimeMarkerCollections, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        /// <summary>
        /// Keeps the wrapping line in _timeLines so that ProcessRemoveTimeMarker can find it again
        /// by its marker.
        /// </summary>
        protected override void ProcessAddTimeMarker(TimeMarker marker)
        {
            var line = new TimeMarkerLine(marker);
            _timeLines.Add(line);
            line.OnReportAttached(this);
        }

        protected override void ProcessRemoveTimeMarker(TimeMarker marker)
        {
            // Matches by reference. A marker with no line is ignored.
            var line = _timeLines.FirstOrDefault(a => a.Marker == marker);
            if (line != null)
            {
                line.OnReportDetached(this);
                _timeLines.Remove(line);
            }
        }

        /// <summary>
        /// The menu list holds recent items first, then an optional null separator, then the fixed
        /// Add and Manage commands. toskip counts that fixed tail plus the separator if it is
        /// present, so MAX_NUM allows at most six item entries. For example, with a separator,
        /// seven items give a count of 10, which exceeds 9, so RemoveAt(6) drops the seventh and
        /// oldest item.
        /// </summary>
        private void RearrangeContextItems<T>(ObservableCollection<CommandViewModel> commands, IEnumerable<T> collection, IList newItems, IList oldItems, Action<T> ProcessAddItem, Action<T> ProcessRemoveItem, Action<object> ExecutedHandler)
        {
            bool containsNull = commands.Any(a => a == null);
            int toskip = containsNull ? 3 : 2;
            int MAX_NUM = toskip + 6;
            if (newItems != null)
                foreach (T line in newItems)
                {
                    if (ProcessAddItem != null)
                        ProcessAddItem(line);
                    // New items go to the top, so the most recent item is listed first.
                    commands.Insert(0, new CommandViewModel(new RelayCommand(ExecutedHandler), string.Empty, line));
                    if (commands.Count > MAX_NUM)
                        commands.RemoveAt(6);
                }

            if (oldItems != null)
                foreach (T item in oldItems)
                {
                    if (ProcessRemoveItem != null)
                        ProcessRemoveItem(item);
                    // Entries are matched to items by reference on Parameter. The null check skips
                    // the separator.
                    var lineToRemove = commands.FirstOrDefault(a => a != null && a.Parameter == (object)item);
                    if (lineToRemove != null)
                        commands.Remove(lineToRemove);
                }
            // Fills up from the collection when there are fewer item entries than items. Take 8
            // items and a menu of 4 entries plus separator and Add/Manage (count 7, toskip 3): num
            // becomes 4. The 5th and 6th items from the collection's end are then inserted in turn
            // just before the separator.
            if (commands.Count < MAX_NUM && commands.Count - toskip < collection.Count())
            {
                int num = commands.Count - toskip;
                foreach (T item in collection.Reverse().Skip(num).Take(6 - num))
                {
                    commands.Insert(commands.Count - toskip, new CommandViewModel(new RelayCommand(ExecutedHandler), string.Empty, item));
                }
            }
            // The separator is dropped when no item entries remain. It is added just before Add
            // and Manage once items exist without one.
            if (containsNull && commands.Count == toskip)
            {
                commands.Remove(null);
            }
            else if (!containsNull && commands.Count > toskip)
                commands.Insert(commands.Count - toskip, null);
        }

        private void ValueLines_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Added lines are attached to this report and observed, so that later edits to a line
            // call UpdateLastUser. Removal reverses both steps.
            Action<ValueLine> ProcessAddItem = line =>
            {
                line.OnReportAttached(this);
                line.PropertyChanged += line_PropertyChanged;

            };
            Action<ValueLine> ProcessRemoveItem = line =>
            {
                line.OnReportDetached(this);
                line.PropertyChanged -= line_PropertyChanged;
            };
            RearrangeContextItems(_valueLineCommands, ValueLines, e.NewItems, e.OldItems, ProcessAddItem, ProcessRemoveItem, new Action<object>(ToggleLineCommand_Executed));
        }

        private void line_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateLastUser();
        }

        private void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled. Other actions change no annotations but still reach
            // UpdateLastUser.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (GraphAnnotation annotation in e.NewItems)
                    {
                        AddAnnotation(annotation);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (GraphAnnotation annotation in e.OldItems)
                    {
                        RemoveAnnotation(annotation);
                    }
                    break;
            }
            // UpdateLastUser is skipped while IsInitializing is true, so annotations added during
            // initialization do not trigger it.
            if (!IsInitializing)
                UpdateLastUser();
        }

        #endregion
        #region Initialization and Deserialization

        private void InitializeCommands()
        {
            var commandScrollLeft = new CommandViewModel(new RelayCommand(AddAnnotationToPointCommand_Executed, AddAnnotationToPointCommand_CanExecute), string.Empty, "Annotation_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(commandScrollLeft, "MTGraphContextMenuAddAnnotationToPoint", "MTINAnalyzer");

            var commandScrollRight = new CommandViewModel(new RelayCommand(AddAnnotationToGraphCommand_Executed, AddAnnotationToGraphCommand_CanExecute), string.Empty, "Annotation_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(commandScrollRight, "MTGraphContextMenuAddAnnotationToGraph", "MTINAnalyzer");

            var zoomButton = new CommandViewModel(new RelayCommand(SelectCommand_Executed, SelectCommand_CanExecute), string.Empty, "Tools_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(zoomButton, "MTGraphContextMenuSelect", "MTINAnalyzer");

            // Added Box Zoom command to all graph types.  This can be addded in other places as well if neccessary.
            var boxZoomCommand = new CommandViewModel(new RelayCommand(BoxZoomCommand_Executed, BoxZoomCommand_CanExecute), string.Empty, "BoxZoom_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(boxZoomCommand, "MTGraphContextMenuBoxZoom", "MTINAnalyzer");

            var zoomHorizontally = new CommandViewModel(new RelayCommand(HorZoomCommand_Executed, HorZoomCommand_CanExecute), string.Empty, "ZoomHorizontally_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(zoomHorizontally, "MTGraphContextMenuHorizontalZoom", "MTINAnalyzer");

            var zoomVertically = new CommandViewModel(new RelayCommand(VertZoomCommand_Executed, VertZoomCommand_CanExecute), string.Empty, "ZoomVertically_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(zoomVertically, "MTGraphContextMenuVerticalZoom", "MTINAnalyzer");
            
            var zoomAll = new CommandViewModel(new RelayCommand(ZoomAllCommand_Executed, ZoomAllCommand_CanExecute), string.Empty, "ZoomToFit_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(zoomAll, "MTGraphContextMenuZoomToFit", "MTINAnalyzer");

            var setScale = new CommandViewModel(new RelayCommand(SetScaleCommand_Executed, SetScaleCommand_CanExecute), string.Empty, "Graph_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(setScale, "MTGraphContextMenuSetScale", "MTINAnalyzer");
            
            // lockVertical
            var lockVertical = new CommandViewModel(new RelayCommand(ToggleLockVerticalCommand_Executed, ToggleLockVerticalCommand_CanExecute), string.Empty, "LockVert_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(lockVertical, "MTGraphContextMenuLockVertical", "MTINAnalyzer");

            // horizontalAutoscroll
            var horizontalAutoscroll = new CommandViewModel(new RelayCommand(ToggleHorizontalAutoscrollCommand_Executed, ToggleHorizontalAutoscrollCommand_CanExecute), string.Empty, "ToggleHorizontalAutoScroll_Icon");
            LocalizationHelpers.BindLocalizedStringToObject(horizontalAutoscroll, "MTGraphContextMenuToggleHorizontalAutoscroll", "MTINAnalyzer");

            // The order of this call sets the order of these commands in the menu.
            GraphCommands.AddMany(commandScrollLeft, commandScrollRight, zoomButton, boxZoomCommand, zoomHorizontally, zoomVertically, zoomAll, setScale, lockVertical, horizontalAutoscroll);

            // A group entry whose execute does nothing, enabled by CanAccessLineOptions. Its
            // ChildCommands begin with Add and Manage, the fixed tail that RearrangeContextItems
            // counts in toskip.
            var separator2 = new CommandViewModel(new RelayCommand(a => { }, CanAccessLineOptions), string.Empty);
            
            var commandAddLineValue = new CommandViewModel(new RelayCommand(AddValueLineCommand_Executed), string.Empty);

            var commandManageLines = new CommandViewModel(new RelayCommand(ManageLinesCommand_Executed), string.Empty);


            LocalizationHelpers.BindLocalizedStringToObject(separator2, "MTChartContextLines", "MTINAnalyzer");
            LocalizationHelpers.BindLocalizedStringToObject(commandAddLineValue, "MTChartContextAdd", "MTINAnalyzer");
            LocalizationHelpers.BindLocalizedStringToObject(commandManageLines, "MTChartContextManage", "MTINAnalyzer");
            _valueLineCommands = separator2.ChildCommands;
            _valueLineCommands.Add(commandAddLineValue);
            _valueLineCommands.Add(commandManageLines);
            GraphCommands.Add(separator2);


            // Same structure as the value line group, used by
            // TimeMarkerCollections_CollectionChanged.
            var sep3 = new CommandViewModel(new RelayCommand(a => { }, CanAccessLineOptions), string.Empty);
            var commandAddTimeMarker = new CommandViewModel(new RelayCommand(AddTimeMarkerCollectionCommand_Executed), string.Empty);
            var commandManageTimeMarker = new CommandViewModel(new RelayCommand(ManageTimeMarkerCollectionsCommand_Executed), string.Empty);


            LocalizationHelpers.BindLocalizedStringToObject(sep3, "MTChartContextTimeMarkers", "MTINAnalyzer");
            LocalizationHelpers.BindLocalizedStringToObject(commandAddTimeMarker, "MTChartContextAdd", "MTINAnalyzer");
            LocalizationHelpers.BindLocalizedStringToObject(commandManageTimeMarker, "MTChartContextManage", "MTINAnalyzer");
            _timeMarkerCollectionCommands = sep3.ChildCommands;
            _timeMarkerCollectionCommands.Add(commandAddTimeMarker);
            _timeMarkerCollectionCommands.Add(commandManageTimeMarker);
            GraphCommands.Add(sep3);


        }

        /// <summary>
        /// Mirrors the navigation's MouseFunction and gives every LineGraph the navigation's
        /// current cursor.
        /// </summary>
        private void MouseNavigation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MouseFunction")
            {
                MouseFunction = Chart.MouseNavigation.MouseFunction;
                foreach (var line in Chart.Children.OfType<LineGraph>())
                    line.Cursor = Chart.MouseNavigation.Cursor;
            }
        }

        /// <summary>
        /// Refreshes only when the range change concerns the selected graph's unit and some axis
        /// currently displays that unit.
        /// </summary>
        private void _normaliser_Changed(object sender, GraphRangeChangedEventArgs e)
        {
            if (SelectedGraph != null
                && SelectedGraph.View.Unit == e.Unit
                && axes.Any(a => a.DisplayUnit == SelectedGraph.View.Unit))
                UpdateSelectedGraph();
        }

        /// <summary>
        /// Runs after loading. It hooks up time marker collections, refreshes ticks, re-adds the
        /// stored lines and restores viewports before FinalizeInit. Modified is reset after that,
        /// so restoring does not leave the report marked modified. Lock is applied only after
        /// everything else is restored.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            FollowTimeMarkerCollections();
            foreach (var prov in Providers)
                UpdateTicks(prov);

            foreach (var line in _tempLines)
                ValueLines.Add(line);

            _chart.Viewport.Visible = _tempViewportWindow;

            if (_tempPlotterViews != null)
            {
                var remainingPlotters = new List<AxisInfo>();
                remainingPlotters.AddMany(axes);
                // Saved rectangles are matched to axes in order, the nth to the nth. Rectangles
                // beyond the number of axes are ignored.
                foreach (var rect in _tempPlotterViews)
                {
                    var info = remainingPlotters.ListFirstOrDefault();
                    if (info != null)
                    {
                        var rectFixed = rect;
                        // For DeserializationVersion below 9 with a stored offset, Left is read as
                        // DateTime ticks. Those ticks are converted with ToActualLocalTime and
                        // then to UTC, and the UTC ticks replace Left while Y, width and height
                        // are kept.
                        if (DeserializationVersion < 9 && _graphTimeZoneOffset.HasValue)
                        {
                            var tz = _graphTimeZoneOffset.Value;
                            var tzFrom = new DateTime((long)rect.Left);
                            var tzFixed = tzFrom.ToActualLocalTime(tz);
                            tzFixed = tzFixed.ToUniversalTime();
                            rectFixed = new Rect(tzFixed.Ticks, rect.Y, rect.Width, rect.Height);
                        }
                        info.Plotter.Visible = rectFixed;
                        // Drops the axis just used, so the next rectangle goes to the next axis.
                        remainingPlotters.RemoveAt(0);
                    }
                }
            }
            else foreach (var plotter in axes.Select(a => a.Plotter))
                    plotter.Viewport.Visible = _tempViewportWindow;

            FinalizeInit();
            Modified = false;

            if (_tempWasLocked)
                Lock();
            _isInitializing = false;
        }

        #endregion


        /// <summary>
        /// Subscribes to the annotation's changes, wraps it in a view model and adds an Annotation
        /// control to the chart. The view model is kept in annotationVMs.
        /// </summary>
        private void AddAnnotation(GraphAnnotation annotation)
        {
            annotation.PropertyChanged += annotation_PropertyChanged;
            var v = new GraphAnnotationViewModel(this, annotation);
            Annotation anno = new Annotation(v);
            LocalizationHelpers.BindLocalizedStringToObject(anno, "MTGraphContextMenuEditAnnotation", "MTINAnalyzer");
            Chart.Children.Add(anno);
            annotationVMs.Add(v);
        }

    }
}
