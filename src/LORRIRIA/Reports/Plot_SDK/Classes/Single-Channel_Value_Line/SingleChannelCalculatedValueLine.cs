using System;
using System.Linq;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Helper_Classes;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Forms the base for a value line that reads only a single channel from the MTReport object.
    /// </summary>
    public abstract class SingleChannelCalculatedValueLine : CalculatedValueLine
    {
        private ViewStateBase _tempChannel = null;
        private DataGraphProvider _channel = null;


        protected SingleChannelCalculatedValueLine()
        {
        }

        protected SingleChannelCalculatedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The stored view is held in _tempChannel until ProcessReportAttached matches it to
            // one of the report's providers.
            long viewID = info.GetInt64("$Channel");
            if (viewID != 0) // saved before a channel was picked
                _tempChannel = (context.Context as ISerializerDestination).FetchDSVS(viewID);
        }


        /// <summary>
        /// The channel that is represented by this value line.
        /// </summary>
        public DataGraphProvider Channel
        {
            get { return _channel; }
            set
            {
                if (_channel == value)
                    return;

                // Removes the event handlers that were attached
                if (_channel != null)
                {
                    _channel.PropertyChanged -= provider_PropertyChanged;
                    _channel.View.ViewPointsChanged -= channel_ViewPointsChanged;
                    _channel.View.PropertyChanged -= channel_PropertyChanged;
                }

                _channel = value;

                // If the channel is not null, then it bothers to attach events and call the appropriate methods
                if (_channel != null)
                {
                    _channel.PropertyChanged += provider_PropertyChanged;
                    _channel.View.ViewPointsChanged += channel_ViewPointsChanged;
                    _channel.View.PropertyChanged += channel_PropertyChanged;

                    // A non-null channel requires Report to be set, because the plotter is looked
                    // up from it.
                    UpdateCanBeVisible();
                    this.Unit = _channel.View.Unit;
                    this.Plotter = Report.GetPlotterFromBaseUnit(_channel.View.ViewBaseUnit, _channel.View.Unit);
                    this.DefaultBrush = _channel.LineBrush;
                    UpdatePrecisionResolution();
                    OnCalculationChanged();
                }
            }
        }
    
        /// <summary>
        /// Restores the channel if it had to be serialized from the report
        /// </summary>
        protected override void ProcessReportAttached()
        {
            base.ProcessReportAttached();
            if (_tempChannel != null)
            {
                // If no provider matches, Channel stays null. _tempChannel is cleared so that a
                // later attach does not apply it again.
                Channel = (from p in Report.Providers
                           where p.View == _tempChannel
                           select p).FirstOrDefault();
                _tempChannel = null;
            }
        }

        /// <summary>
        /// Removes the value line from the report and removes event handlers from the channel
        /// </summary>
        protected override void ProcessReportDetached()
        {
            base.ProcessReportDetached();
            // Clearing Channel unhooks its events. A later reattach does not restore it.
            Channel = null;
        }

        /// <summary>
        /// Gets the percision for the value line
        /// </summary>
        protected override int GetPrecision()
        {
            if (_channel == null)
                return 2;
            return _channel.View.Precision;
        }

        protected override void UpdateCanBeVisible()
        {
            CanBeVisible = (Channel != null ? Channel.Visible : false);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            Int64 viewIndex = Channel != null ? (context.Context as ISerializerDestination).StoreObject(Channel.View) : 0; // no channel picked yet
            info.AddValue("$Channel", viewIndex);
        }
    }
}
