/*
 * Manages the chart's viewports and axes: zooming, per-axis horizontal and vertical scale changes,
 * vertical-lock and autoscroll constraints, localization refresh and serialization of the chart
 * layout. Most methods walk the shared `axes` list, where each entry pairs a plotter with its
 * axis, title, base unit and providers. Horizontal coordinates are UTC `DateTime` ticks. Vertical
 * ranges pass through `Normaliser` before they reach a plotter's visible rectangle. The lock and
 * autoscroll toggles add a restriction only when it is absent, so repeated calls do not stack, and
 * they keep `IsVerticalLocked` and `IsHorizontalAutoscrolling` in step.
 */
using VelleNix.Units;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Charts.Shapes;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LORRIRIA.Reports.Graph
{
    public partial class MTGraph : MTReport
    {
        #region Methods
        private void RemoveAnnotation(GraphAnnotation annotation)
        {
            // The handler is detached before the lookup, so it is gone even when no view model
            // matches.
            annotation.PropertyChanged -= annotation_PropertyChanged;
            // Finds the view model by comparing what its `CreateAnnotation` returns against the
            // given annotation with `==`. The matching chart shape is then found through its
            // `DataContext`.
            var model = annotationVMs.FirstOrDefault(a => a.CreateAnnotation() == annotation);
            if (model == null) { return; }
            annotationVMs.Remove(model);
            var shape = Chart.Children.OfType<Annotation>().FirstOrDefault(b => b.DataContext == model);
            Chart.Children.Remove(shape);
        }

        private void annotation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on a tracked annotation counts as a user edit.
            UpdateLastUser();
        }
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // Base data is written first, and the keys below are added after it.
            base.GetObjectData(info, ctxt);

            var visRect = _chart.Viewport.Visible.ToRect();

            // The X axis holds tick counts. The new `DateTime` has an unspecified kind, so
            // `ToLocalTime` treats it as UTC. This yields the local offset in force at the left
            // edge of the view, including daylight saving.
            var visTime = new DateTime((long)visRect.Left).ToLocalTime();

            VelleNix.DebugOut.WriteLine("MTGraph", "GETOBJ MTGRAPH");

            // The colour is stored as a packed RGBA integer, not as a brush object.
            info.AddValue("BackgroundBrush", ColorHelper.ToRgba32(((BackgroundBrush as SolidColorBrush).Color)));
            info.AddValue("Providers", Providers.ToList<DataGraphProvider>());
            info.AddValue("Visible", visRect);
            // Holds one rectangle per axis, in `axes` order. `AxisPlacements` below uses the same
            // order, so the two lists line up index by index.
            info.AddValue("tempAxisRects", axes.Select(a => a.Plotter.Visible.ToRect()).ToList());
            info.AddValue("VisibleTimeOffset", new DateTimeOffset(visTime).Offset);

            // `tempPlaces` is a field that is reused across calls, so it is cleared rather than
            // rebuilt.
            if (tempPlaces == null) { tempPlaces = new List<Tuple<AxisPlacement, int>>(); }
            else { tempPlaces.Clear(); }

            foreach (var axis in axes)
            {
                if (axis.Axis.Placement == AxisPlacement.Left)
                {
                    // The left panel holds two children per axis, so the title's index is halved
                    // with integer division. For example, a title at index 5 gives slot 2. Right
                    // axes are located by the axis control instead.
                    tempPlaces.Add(new Tuple<AxisPlacement, int>(axis.Axis.Placement, _chart.LeftPanel.Children.IndexOf(axis.Title) / 2));
                }
                else
                {
                    tempPlaces.Add(new Tuple<AxisPlacement, int>(axis.Axis.Placement, _chart.RightPanel.Children.IndexOf(axis.Axis) / 2));
                }
            }
            info.AddValue("AxisPlacements", tempPlaces);
            info.AddValue("Annotations", Annotations.ToArray());

            // The `ValueLines` key is written only when lines exist, so it is absent from the data
            // otherwise.
            if (ValueLines.Count > 0) { info.AddValue("ValueLines", ValueLines.ToArray()); }
        }

        /// <summary>
        /// Updates the range of the horizontal axis to show the entire reports's datapoints.
        /// </summary>
        public void ZoomAll()
        {
            _chart.FitToView();
        }

        public void ZoomToGraph(DataGraphProvider graph)
        {
            _chart.Viewport.Visible = graph.ZoomBox;
        }
        public void ChangeHorizontalScale(DateTime min, DateTime max)
        {
            // `visMax` is a width, not an end point. For example, a view from 10:00 to 12:00 gives
            // a width of 2 hours, which is 72,000,000,000 ticks. Only the axis plotters change
            // here; `Chart` itself is not touched.
            var visMin = min.ToUniversalTime().Ticks;
            var visMax = (max.ToUniversalTime() - min.ToUniversalTime()).Ticks;

            foreach (var plotter in axes.Select(a => a.Plotter))
            {
                // This is a read-modify-write: the changed rectangle takes effect only when it is
                // assigned back to `Visible`.
                var visible = plotter.Visible;
                visible.XMin = visMin;
                visible.Width = visMax;
                plotter.Visible = visible;
            }
        }
        public void ChangeVerticalScale(UnitType baseUnitType, VelleNix.Units.Unit newUnit, double min, double max)
        {
            // Every axis and every provider of that base unit type switches display unit. The
            // range, however, is applied further down to the first matching axis only.
            foreach (var axis in axes.Where(a => a.BaseUnit.Type == baseUnitType))
                axis.DisplayUnit = newUnit;
            foreach (var providers in Providers.Where(gp => gp.View.ViewBaseUnit.Type == baseUnitType))
            {
                providers.View.Unit = newUnit;
            }

            // When `Normaliser` does not know the unit, only the units change and the visible
            // range is left as it was.
            if (Normaliser.ContainsUnit(newUnit))
            {
                var conversion = Normaliser[newUnit.Base];
                double normalisedMin = conversion.Normalise(min);
                double normalisedMax = conversion.Normalise(max);

                var plotter = axes.FirstOrDefault(a => a.BaseUnit.Type == baseUnitType);
                if (plotter != null)
                {
                    var visible = plotter.Plotter.Visible;
                    visible.YMin = normalisedMin;
                    visible.Height = normalisedMax - normalisedMin;
                    plotter.Plotter.Visible = visible;
                }
            }
        }
        public void ChangeVerticalScale(AxisInfo axis, VelleNix.Units.Unit newUnit, double min, double max)
        {
            axis.DisplayUnit = newUnit;
            // `ToArray` takes a snapshot of the axis's providers before each of their views is
            // changed.
            foreach (var graph in axis.Providers.ToArray())
            {
                graph.View.Unit = newUnit;
            }

            if (Normaliser.ContainsUnit(newUnit))
            {
                var conversion = Normaliser[newUnit.Base];
                double normalisedMin = conversion.Normalise(min);
                double normalisedMax = conversion.Normalise(max);

                var visible = axis.Plotter.Visible;
                visible.YMin = normalisedMin;
                visible.Height = normalisedMax - normalisedMin;
                axis.Plotter.Visible = visible;
            }
        }

        public void AutoscaleAxisOfType(UnitType baseUnitType)
        {
            var item = Preferences.Units.FirstOrDefault(t => t.UnitType == baseUnitType);

            // Only apply scale if it is referenced in preferences, and it's good.
            if (item != null)
            {
                // Scaling is applied only when the preference has `ApplyScale` set, its
                // `PrefIndex` falls within `Subitems`, and `GetUnit` returns a unit.
                if (item.ApplyScale && item.PrefIndex.IsValidArrayIndex(item.Subitems.Count))
                {
                    var unit = item.GetUnit();
                    if (unit != null)
                    {
                        ChangeVerticalScale(baseUnitType, unit, item.Min, item.Max);
                    }
                }
            }
        }

        public void LockVerticalAxis()
        {
            foreach (DependentPlotter plotter in axes.Select(a => a.Plotter))
            {
                var vcs = plotter.Viewport.Constraints;
                // The check stops duplicate restrictions from piling up when the axis is locked
                // twice.
                if (!vcs.Any(a => a is LockVerticalRestriction))
                {
                    plotter.Viewport.Constraints.Add(new LockVerticalRestriction());
                }
            }
            IsVerticalLocked = true;
        }

        public void UnlockVerticalAxis()
        {
            foreach (DependentPlotter plotter in axes.Select(a => a.Plotter))
            {
                var vcs = plotter.Viewport.Constraints;
                // The matches are copied with `ToArray` so the constraint collection is not
                // modified while it is being enumerated.
                var vlrs = vcs.Where(a => a is LockVerticalRestriction).ToArray();
                foreach (var match in vlrs)
                {
                    plotter.Viewport.Constraints.Remove(match);
                }
            }
            IsVerticalLocked = false;
        }

        /// <summary>
        /// Forces the grid to update the tick locations. This is needed when zooming via DataRectNavigation.
        /// </summary>
        public void ForceRefreshAxisGrid()
        {
            foreach (ChartPlotter plotter in axes.Select(a => a.Plotter))
            {
                plotter.AxisGrid.UpdateLayout();
            }
        }

        public void EnableHorizontalAutoscrolling()
        {
            // Unlike the vertical lock, the main `Chart` is included here alongside every axis
            // plotter.
            foreach (ChartPlotter plotter in axes.Select(a => a.Plotter).Concat<ChartPlotter>(new[] { Chart }))
            {
                var vcs = plotter.Viewport.Constraints;
                if (!vcs.Any(a => a is ScrollHorizontalRestriction))
                {
                    plotter.Viewport.Constraints.Add(new ScrollHorizontalRestriction());
                }
            }
            IsHorizontalAutoscrolling = true;
        }

        public void DisableHorizontalAutoscrolling()
        {
            foreach (ChartPlotter plotter in axes.Select(a => a.Plotter).Concat<ChartPlotter>(new[] { Chart }))
            {
                var vcs = plotter.Viewport.Constraints;
                var vlrs = vcs.Where(a => a is ScrollHorizontalRestriction).ToArray();
                foreach (var match in vlrs)
                {
                    plotter.Viewport.Constraints.Remove(match);
                }
            }
            IsHorizontalAutoscrolling = false;
        }

        public override void RefreshLocalization()
        {
            base.RefreshLocalization();
            // Each axis title whose content is a `TextBlock` with a bound `Text` gets its binding
            // re-pulled. Titles without a binding keep their text as it is.
            ForceUpdateTimeLabels();
            foreach (var info in axes)
            {
                var textblock = info.Title.Content as TextBlock;
                if (textblock == null) { continue; }
                var binding = textblock.GetBindingExpression(TextBlock.TextProperty);
                if (binding == null) { continue; }
                binding.UpdateTarget();
            }
            // Line labels
            foreach (var line in _valueLines.Concat<GraphLine>(_timeLines))
            {
                line.Refresh();
            }
        }

        private void SetAxisBackground(Color color)
        {
            // Runs left to right: transparent up to 70% of the width, then fading to `color` at
            // the right edge, next to the plot area.
            LinearGradientBrush brush = new LinearGradientBrush();
            brush.StartPoint = new Point(0, 0);
            brush.EndPoint = new Point(1, 0);
            brush.GradientStops.Add(new GradientStop(Colors.Transparent, 0));
            brush.GradientStops.Add(new GradientStop(Colors.Transparent, 0.7));
            brush.GradientStops.Add(new GradientStop(color, 1));
            // The left panel gets a clone because the same brush is then turned to run bottom to
            // top for the bottom panel.
            _chart.LeftPanel.Background = (Brush)brush.Clone();
            brush.StartPoint = new Point(0, 1);
            brush.EndPoint = new Point(0, 0);
            _chart.BottomPanel.Background = brush;
            brush.Freeze();
        }

        private void SetVerticalAxis()
        {
            // Nothing happens until both the chart and a selected graph exist, or when no axis
            // matches the selection's units.
            if (_chart == null || SelectedGraph == null) { return; }
            var axis = axes.FirstOrDefault(a => MatchesUnits(a, SelectedGraph.View.ViewBaseUnit, SelectedGraph.View.Unit));
            if (axis == null) { return; }
            var n_axis = axis.Axis;
            // Tick visibility is only updated once the chart is loaded and the graph is visible.
            // The colour below is applied in every case.
            if (_chart.IsLoaded)
            {
                if (SelectedGraph.Visible)
                {
                    UpdateVerticalTicksVisible(axis);
                }
            }
            n_axis.Foreground = SelectedGraph.LineBrush;
            axis.Title.Foreground = n_axis.Foreground;
        }
        #endregion
    }
}
