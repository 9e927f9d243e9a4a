/*
 * Supplies the parts of a graph report: event data carrying a selected index, a start and end date
 * for the horizontal axis with a view model that writes edits through to it, and calculated value
 * lines that reduce channel data to one number. These lines compute the maximum or minimum over
 * the channels passed in, or the mean kinetic temperature of one channel. The mean kinetic
 * temperature line converts readings to kelvin and back. It saves its two constants in
 * GetObjectData and restores them in its serialization constructor under the same key names. Its
 * view model offers only datasets whose unit can convert to a temperature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Runtime.Serialization;
using VelleNix;
using System.Windows;
using System.Xml.Linq;
using System.ComponentModel;
using System.Windows.Threading;
using VelleNix.Units;
using static LORRIRIA.Helpers;
using LORRIRIA.Reports.DSViewStates;
using ActiproSoftware.Windows.Controls.Docking;
using static LORRIRIA.Extensions;
using System.Data;
using MTCommon;

namespace LORRIRIA.Reports.Graph
{
    #region GraphSelectionChangedEventArgs

    public class GraphSelectionChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Set only by the constructor; the private setter keeps event handlers from changing it.
        /// </summary>
        public int Index { get; private set; }

        #endregion

        public GraphSelectionChangedEventArgs(int index)
        {
            Index = index;
        }
    }

    #endregion

    //This class exposed the ability to modify the X-Axis scale in a more controlled way
    #region HorizontalScaleInfo

    public sealed class HorizontalScaleInfo : NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Stored as given, with no check that the start comes before the end.
        /// </summary>
        DateTime _start;
        DateTime _end;

        #endregion
        
        #region Constructor

        public HorizontalScaleInfo(DateTime start, DateTime end)
        {
            _start = start;
            _end = end;
        }

        #endregion

        #region Properties

        public DateTime Start
        {
            get { return _start; }
            set
            {
                // Skipping equal values means listeners get a Start notice only when the date
                // really changes.
                if (_start.Equals(value))
                    return;

                _start = value;
                OnPropertyChanged("Start");
            }
        }

        public DateTime End
        {
            get { return _end; }
            set
            {
                if (_end.Equals(value))
                    return;

                _end = value;
                OnPropertyChanged("End");
            }
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// ViewModel for the HorizontalScaleInfo object
    /// </summary>
    #region HorizontalScaleInfoVM

    public sealed class HorizontalScaleInfoVM : NotifyPropertyChangedBase
    {
        #region Fields

        readonly HorizontalScaleInfo _scale;
        readonly bool _isEnabled;
        readonly string _format;

        #endregion

        #region Constructor

        public HorizontalScaleInfoVM(HorizontalScaleInfo scale, bool enabled)
        {
            // Read once here, so a later change to the helper's format does not reach an existing
            // instance.
            _format = Helpers.GetDateTimeFormat();
            _scale = scale;
            _isEnabled = enabled;
        }

        #endregion

        #region Properties

        public string DateTimeFormat
        {
            get { return _format; }
        }

        public DateTime Start
        {
            get { return _scale.Start; }
            set
            {
                // The wrapped scale raises its own notice only for a new value, but this view
                // model raises Start on every assignment, even an unchanged one.
                _scale.Start = value;
                OnPropertyChanged("Start");
            }
        }

        public DateTime End
        {
            get { return _scale.End; }
            set
            {
                _scale.End = value;
                OnPropertyChanged("End");
            }
        }

        /// <summary>
        /// Fixed at construction and never raises a change notice.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
        }

        #endregion
    }
    #endregion
    
    [Serializable]
    #region MaximumValueLine

    public sealed class MaximumValueLine : MultiChannelCalculatedValueLine
    {
        public MaximumValueLine()
        {
        }

        /// <summary>
        /// Needed to restore the object from serialized data; this line adds no fields, so the base
        /// reads everything.
        /// </summary>
        private MaximumValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Properties

        public override string Name => LORRIRIA.Properties.StatisticsRes.MaximumName;

        public override string Description => LORRIRIA.Properties.StatisticsRes.MaximumDesc;

        protected override string DefaultDisplayLabel => LORRIRIA.Properties.LineManagementRes.MaximumDefaultLabel;

        #endregion
        #region Methods

        protected override double GetCalculatedValueInternal(IEnumerable<DataGraphProvider> visibleChannelsWithData)
        {
            // Flattens the values of every channel into one sequence before taking the largest.
            // Enumerable.Max throws InvalidOperationException when that sequence is empty.
            return visibleChannelsWithData.SelectMany((a) => a.View.Values.Select((e) => { return e.Value; })).Max();
        }

        #endregion
    }
    #endregion

    [Serializable]
    #region MeanKineticTemperatureValueLine

    public sealed class MeanKineticTemperatureValueLine : SingleChannelCalculatedValueLine
    {
        #region Fields

        /// <summary>
        /// With these defaults, ActivationEnergy / GasConstant is 10000 kelvin, which is the ratio
        /// the formula below uses.
        /// </summary>
        double _ActivationEnergy = 83144.72;
        double _GasConstant = 8.314472;

        #endregion

        #region Constructor(s)

        public MeanKineticTemperatureValueLine()
            : base()
        {
        }
        MeanKineticTemperatureValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Assigning through the setters raises change and calculation notices only when a
            // stored value differs from the default. The keys must match the ones written in
            // GetObjectData.
            ActivationEnergy = info.GetDouble("ActivationEnergy");
            GasConstant = info.GetDouble("GasConstant");
        }

        #endregion

        #region Properties

        public override string Name => LORRIRIA.Properties.StatisticsRes.MeanKineticTemperatureName;

        public override string Description => LORRIRIA.Properties.StatisticsRes.MeanKineticTemperatureDesc;

        protected override string DefaultDisplayLabel => LORRIRIA.Properties.LineManagementRes.MeanKineticTemperatureDefaultLabel;

        public double ActivationEnergy
        {
            get { return _ActivationEnergy; }
            set
            {
                if (value == _ActivationEnergy)
                    return;

                _ActivationEnergy = value;
                OnPropertyChanged("ActivationEnergy");
                // Beyond the property notice, this signals that the calculated value is out of
                // date.
                OnCalculationChanged();
            }
        }

        public double GasConstant
        {
            get { return _GasConstant; }
            set
            {
                if (value == _GasConstant)
                    return;

                _GasConstant = value;
                OnPropertyChanged("GasConstant");
                OnCalculationChanged();
            }
        }

        #endregion

        #region Methods

        protected override double GetCalculatedValue()
        {
            var view = Channel.View;
            // A channel whose view unit is not a temperature gets NaN instead of a number.
            if (view.Unit.Type != UnitType.Temperature)
                return double.NaN;

            double sum = 0.0;
            // Each reading is converted to kelvin and adds exp(-E/(R·T)). For two readings of 300
            // K with the defaults, each term is exp(-33.33), so their mean has a logarithm of
            // -33.33 and -10000 / -33.33 gives back 300 K.
            foreach (var value in view.Values.Select((a) => a.Value))
            {
                var valueAsKelvin = view.Unit.Convert(value, TemperatureK.Instance);
                sum += Math.Exp(-ActivationEnergy / (GasConstant * valueAsKelvin));
            }

            // The sum stays zero when there are no values, and it can also reach zero if every
            // term underflows. Checking it here keeps the division by Values.Count and the
            // logarithm of zero from running.
            if (sum <= 0)
            {
                sum = 0;
            }
            else
            {
                sum = (-(ActivationEnergy / GasConstant) / Math.Log(sum / view.Values.Count, Math.E));
            }
            // Converts back to the channel's own unit, so the zero case comes out as absolute zero
            // in that unit.
            sum = TemperatureK.Instance.Convert(sum, view.Unit);

            return sum;
        }

        protected override void UpdateCanBeVisible()
        {
            base.UpdateCanBeVisible();

            // With no channel, the base result stands unchanged. Otherwise the line is hidden for
            // units that are not temperatures, matching the NaN that GetCalculatedValue returns.
            if (Channel != null)
                CanBeVisible = CanBeVisible && Channel.View.Unit.Type == UnitType.Temperature;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// The base data is written first, then the two keys that the private constructor reads
        /// back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ActivationEnergy", ActivationEnergy);
            info.AddValue("GasConstant", GasConstant);
        }

        #endregion
    }
    #endregion

    [Serializable]
    #region MinimumValueLine

    public sealed class MinimumValueLine : MultiChannelCalculatedValueLine
    {
        public MinimumValueLine()
        {
        }

        private MinimumValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Properties

        public override string Name => LORRIRIA.Properties.StatisticsRes.MinimumName;

        public override string Description => LORRIRIA.Properties.StatisticsRes.MinimumDesc;

        protected override string DefaultDisplayLabel => LORRIRIA.Properties.LineManagementRes.MinimumDefaultLabel;

        #endregion

        #region Methods

        protected override double GetCalculatedValueInternal(IEnumerable<DataGraphProvider> visibleChannelsWithData)
        {
            // Works like the maximum line, and likewise throws when no values exist across the
            // channels.
            return visibleChannelsWithData.SelectMany((a) => a.View.Values.Select((e) => { return e.Value; })).Min();
        }

        #endregion
    }

    #endregion

    #region MKTChannelSelectValueLineVM

    public sealed class MKTChannelSelectValueLineVM : SingleChannelSelectValueLineVM
    {
        public MKTChannelSelectValueLineVM(MeanKineticTemperatureValueLine item, IEnumerable<DataGraphProvider> channels)
            : base(item, channels)
        {
        }

        #region Methods

        protected override bool FilterItem(ViewStateBase channel)
        {
            // Only DatasetViewState entries whose base unit has any temperature conversion pass.
            // The line itself checks the view's current unit, so a channel accepted here still
            // gives NaN if that unit is not a temperature.
            return channel is DatasetViewState && ((channel as DatasetViewState).ViewBaseUnit.AllConversions.Any((a) => a.Type == UnitType.Temperature));
        }

        #endregion
    }

    #endregion
}
