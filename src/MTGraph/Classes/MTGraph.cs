/*
 * Defines viewport constraints that adjust the rectangle a chart viewport proposes while the user
 * pans or zooms, and an abstract calculated-value line that combines several channel providers.
 * Each constraint gets the old and proposed DataRect and returns the one to use. The line starts
 * listening to its channel collection once its report is attached. On each collection change it
 * hooks each added channel's events, then recomputes precision and visibility, and takes its unit,
 * plotter and brush from the first visible channel. Serialization stores the channels' views as a
 * long array under one key, and restores them as view states that wait until the report is
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using System.Collections.ObjectModel;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Implements the Graph component for the Trend Report
    /// </summary>
    [Serializable]
    public partial class MTGraph : MTReport
    {
        #region LockVerticalRestriction

        /// <summary>
        /// Copies the old bottom and height into the new rectangle, so only horizontal panning and
        /// zooming take effect.
        /// </summary>
        public class LockVerticalRestriction : ViewportConstraint
        {
            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                newDataRect.YMin = oldDataRect.YMin;
                newDataRect.Height = oldDataRect.Height;

                return newDataRect;
            }
        }

        #endregion

        #region MaxSizeRestrictionMT

        public class MaxSizeRestrictionMT : ViewportConstraint
        {
            long LeftBound;
            long minWidthTicks;
            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                // A left edge before LeftBound replaces the rectangle with one starting at
                // LeftBound and minWidthTicks wide, keeping the proposed bottom and height.
                if (newDataRect.XMin < LeftBound)
                    newDataRect = new Rect(LeftBound, newDataRect.YMin, minWidthTicks, newDataRect.Height);
                // Caps the bottom at 1.5 so the view cannot scroll up past that level.
                if (newDataRect.YMin > 1.5)
                    newDataRect.YMin = 1.5;
                // When the whole view lies below -0.5, the bottom is set to -0.5 minus the height;
                // a height of 2 gives a bottom of -2.5.
                if (newDataRect.YMax < -0.5)
                    newDataRect.YMin = -0.5 - newDataRect.Height;
                return newDataRect;
            }
        }

        #endregion

        #region MinimalSizeYRestriction

        public class MinimalSizeRestrictionMT : ViewportConstraint
        {
            private GraphDatasetNormaliser _normaliser;

            internal MinimalSizeRestrictionMT(GraphDatasetNormaliser normaliser)
            {
                _normaliser = normaliser;
            }

            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                // The minimum height is 50 times the normaliser's minimum resolution, so a
                // resolution of 0.01 allows zooming in no further than a height of 0.5.
                if (newDataRect.Height < _normaliser.GetMinResolution() * 50) { newDataRect.Height = _normaliser.GetMinResolution() * 50; }
                return newDataRect;
            }
        }

        #endregion

        #region MinimalSizeXRestriction

        public class MinimalSizeXRestriction : ViewportConstraint
        {
            private long MinTicks;

            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                // Below five times MinTicks, the left edge moves back by 2.5 times MinTicks and
                // the width becomes five times MinTicks; with MinTicks 10, the left edge moves 25
                // left and the width becomes 50.
                if (newDataRect.Width < MinTicks * 5)
                {
                    newDataRect.Location = new Point(newDataRect.XMin - MinTicks * 2.5, newDataRect.YMin);
                    newDataRect.Width = MinTicks * 5;
                }
                return newDataRect;
            }
        }

        #endregion

        #region ScrollHorizontalRestriction

        public class ScrollHorizontalRestriction : ViewportConstraint
        {
            private double width;

            /// <summary>
            /// Pins the right edge one second after the latest reading of any child of the
            /// plotter's MTGraph, keeping a fixed width, so the view follows incoming data.
            /// </summary>
            public override DataRect Apply(DataRect oldDataRect, DataRect newDataRect, Viewport2D viewport)
            {
                ChartPlotter plot = null;

                // A dependent plotter is unwrapped to the ChartPlotter it belongs to, whose
                // DataContext holds the graph.
                if (viewport?.Plotter is DependentPlotter)
                    plot = (viewport.Plotter as DependentPlotter).Plotter as ChartPlotter;
                else plot = viewport?.Plotter as ChartPlotter;

                if (plot == null || (plot.DataContext as MTGraph)?.Children == null || plot.MainHorizontalAxis == null) return newDataRect;
                if (!(plot.DataContext as MTGraph).Children.Any()) return newDataRect;

                // Each child's last time, or DateTime.MinValue when it has none, and the latest of
                // these marks the end of the data.
                var maxEnd = (plot.DataContext as MTGraph).Children.Max(a => a.Time.LastOrDefault());
                if (maxEnd == DateTime.MinValue) return newDataRect; // no readings yet

                maxEnd = maxEnd.ToUniversalTime();
                DateTime end = maxEnd.AddSeconds(1);
                // The axis's own conversion turns the UTC ticks into the viewport's horizontal
                // coordinate.
                Double endDouble = (((HorizontalAxis)plot.MainHorizontalAxis).ConvertToDouble)(end.Ticks);

                // The width is taken from the old rectangle on the first call that gets this far
                // and then kept, so later zooming does not change it.
                if (width == 0)
                    width = oldDataRect.Width;
                newDataRect.XMin = endDouble - width;
                
                newDataRect.Width = width;
                

                return newDataRect;
            }
        }
        #endregion

    }

    public abstract class MultiChannelCalculatedValueLine : CalculatedValueLine
    {

        private readonly ObservableCollection<DataGraphProvider> _channels = new ObservableCollection<DataGraphProvider>();

        protected MultiChannelCalculatedValueLine()
        {
        }

        protected MultiChannelCalculatedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            var serializer = context.Context as ISerializerDestination;
            // Each stored long is resolved through the serializer into a view state, held in
            // _tempChannels until ProcessReportAttached can match it to a provider.
            _tempChannels = ((long[])info.GetValue(ch.A(-1120503958), typeof(long[]))).Select(serializer.FetchDSVS).ToArray();
        }

        /// <summary>
        /// List of channels to include Calculated Value Line calculation. Only shown of one or more are visible.
        /// </summary>
        public ObservableCollection<DataGraphProvider> Channels
        {
            get { return _channels; }
        }

        protected IEnumerable<DataGraphProvider> VisibleChannels
        {
            get { return Channels.Where(a => a.Visible); }
        }

        /// <summary>
        /// Hooks the provider and view events of every added channel and unhooks those of every
        /// removed channel before recomputing.
        /// </summary>
        private void Channels_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (DataGraphProvider newChannel in e.NewItems)
                {
                    // Listen to provider changes
                    newChannel.PropertyChanged += provider_PropertyChanged;
                    // Listen to ViewStateBase changes
                    newChannel.View.ViewPointsChanged += channel_ViewPointsChanged;
                    newChannel.View.PropertyChanged += channel_PropertyChanged;
                }
            if (e.OldItems != null)
                foreach (DataGraphProvider oldChannel in e.OldItems)
                {
                    // Stop listening to provider changes
                    oldChannel.PropertyChanged -= provider_PropertyChanged;
                    // Stop listening to ViewStateBase changes
                    oldChannel.View.ViewPointsChanged -= channel_ViewPointsChanged;
                    oldChannel.View.PropertyChanged -= channel_PropertyChanged;
                }

            UpdatePrecisionResolution();
            UpdateCanBeVisible();
            if (CanBeVisible)
            {
                // First cannot fail here because CanBeVisible is true only when some channel is
                // visible.
                DataGraphProvider provider = _channels.First(a => a.Visible);
                Unit = provider.View.Unit;
                Plotter = Report.GetPlotterFromBaseUnit(provider.View.ViewBaseUnit, provider.View.Unit);
                DefaultBrush = provider.LineBrush;
                OnCalculationChanged();

            }
        }

        protected override int GetPrecision()
        {
            IEnumerable<DataGraphProvider> visibleChannels = VisibleChannels;
            // With no visible channel the precision defaults to 2; otherwise the highest precision
            // among visible channels is used.
            if (visibleChannels.Count() == 0)
                return 2;
            return visibleChannels.Max(a => a.View.Precision);
        }

        protected override double GetCalculatedValue()
        {
            // Only visible channels that have values take part; if there are none the result is
            // NaN and the subclass is not called.
            IEnumerable<DataGraphProvider> visibleChannelsWithData = VisibleChannels.Where(a => a.View.Values.Any());
            if (visibleChannelsWithData.Count() == 0)
                return double.NaN;

            return GetCalculatedValueInternal(visibleChannelsWithData);
        }

        protected override void UpdateCanBeVisible()
        {
            DataGraphProvider firstOrDefault = _channels.FirstOrDefault(a => a.Visible);
            CanBeVisible = firstOrDefault != null;
            if (CanBeVisible)
                DefaultBrush = firstOrDefault.LineBrush;
        }

        protected abstract double GetCalculatedValueInternal(IEnumerable<DataGraphProvider> visibleChannelsWithData);

        private IEnumerable<ViewStateBase> _tempChannels;

        protected override void ProcessReportAttached()
        {
            base.ProcessReportAttached();

            // Subscribing before the restored channels are added means each Add hooks that
            // channel's events and refreshes the line.
            Channels.CollectionChanged += Channels_CollectionChanged;

            if (_tempChannels != null)
            {
                foreach (var channel in _tempChannels)
                {
                    // Restored views are matched by reference to the report's providers; a view
                    // with no matching provider is dropped.
                    var dsvs = Report.Providers.FirstOrDefault(a => a.View == channel);
                    if (dsvs != null)
                        Channels.Add(dsvs);
                }
                // Cleared so a later attach does not add the same channels again.
                _tempChannels = null;
            }
        }

        protected override void ProcessReportDetached()
        {
            base.ProcessReportDetached();

            // Cleared while the handler is still subscribed, so the line recomputes its state with
            // no channels.
            Channels.Clear();
            Channels.CollectionChanged -= Channels_CollectionChanged;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            var serializer = context.Context as ISerializerDestination;
            // Each channel's view is stored through the serializer, and the returned ids are
            // written under the key the deserializing constructor reads.
            info.AddValue(ch.A(-1120503958), Channels.Select(a => serializer.StoreObject(a.View)).ToArray());
        }
    }
}
