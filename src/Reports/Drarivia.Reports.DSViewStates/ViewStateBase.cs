using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;
using System.Runtime.Serialization;
using VelleNix;
using VelleNix.Channels;
using static VelleNix.Device;
using VelleNix.Units;
using MTCommon;
using LORRIRIA.Reports.Alarms;

namespace LORRIRIA.Reports.DSViewStates
{
    #region ViewStateBase
    /// <summary>
    /// Base Class for all downsample types.
    /// </summary>
    [Serializable]
    public abstract class ViewStateBase : ModificationAndNotifyPropertyBase, IHaveDatabaseKey, IDisposable, ISerializable
    {
        public event EventHandler<ViewPointsChangedEventArgs> ViewPointsChanged;

        protected void OnViewPointsChanged(DBox pointAdded)
        {
            OnViewPointsChanged(new List<DBox> { pointAdded });
        }

        protected void OnViewPointsChanged(IList<DBox> pointsAdded)
        {
            OnViewPointsChanged(new ViewPointsChangedEventArgs(pointsAdded));
        }

        protected void OnViewPointsChanged()
        {
            OnViewPointsChanged(new ViewPointsChangedEventArgs());
        }

        protected void OnViewPointsChanged(ViewPointsChangedEventArgs args)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave it null.
            var handler = this.ViewPointsChanged;
            if (handler != null)
                handler(this, args);
        }

        protected Collection<DBox> _values;

        /// <summary>
        /// Samples returned by the downsampling algorithm.
        /// </summary>
        public ReadOnlyCollection<DBox> Values
        {
            get
            {
                if (_values == null)
                {
                    PrepareValues();
                    // PrepareValues may put a new collection in _values, so the cached read-only
                    // wrapper is dropped and rebuilt around the current collection rather than
                    // left wrapping an old one.
                    _roValues = null;
                }
                if (_roValues == null)
                    _roValues = new ReadOnlyCollection<DBox>(_values);
                return _roValues;
            }
        }
        protected ReadOnlyCollection<DBox> _roValues;

        /// <summary>
        /// Gets the Time point series.
        /// </summary>
        public abstract IList<DateTime> Time { get; }

        /// <summary>
        /// Gets the Status of the Time point.
        /// </summary>
        public abstract IList<ReadingStatus> Status { get; }

        /// <summary>
        /// Gets the alarm of the Time point.
        /// </summary>
        public abstract IList<AlarmTypes> Alarms { get; }

        private double _Resolution;
        public double Resolution
        {
            get
            {
                // Reading Resolution forces preparation first, so it returns the value that
                // belongs to the prepared data.
                if (_values == null)
                    PrepareValues();
                return _Resolution;
            }
            protected set
            {
                _Resolution = value;
            }
        }

        private int _precision;
        public int Precision
        {
            get { return _precision; }
            protected set
            {
                // Out-of-range values are clamped to 0..15. The debugger only breaks when one is
                // attached, so without a debugger the value is clamped silently. For example, 20
                // is stored as 15.
                if (value < 0)
                {
                    if (Debugger.IsAttached) Debugger.Break();
                    _precision = 0;
                }
                else if (value > 15)
                {
                    if (Debugger.IsAttached) Debugger.Break();
                    _precision = 15;
                }
                else
                {
                    _precision = value;
                }

                // Update the ValueStringFormat now that the precision has changed.
                UpdateValueStringFormat(_precision);
            }
        }

        /// <summary>
        /// Gets the data units.
        /// </summary>
        private Unit viewBaseUnit;
        public Unit ViewBaseUnit
        {
            get { return viewBaseUnit; }
            protected set
            {
                // An unchanged value returns early so that no PropertyChanged is raised.
                if (viewBaseUnit == value)
                    return;
                viewBaseUnit = value;
                OnPropertyChanged("ViewBaseUnit");
            }
        }

        protected Unit _currentUnit;
        public Unit Unit
        {
            get
            {
                return _currentUnit;
            }
            set
            {
                if (value == null || value == _currentUnit)
                    return;
                // Validation is skipped only while no unit is set. Because the constructor assigns
                // None, a unit set through this property is normally validated.
                if (_currentUnit != null)
                {
                    if (!ValidateUnit(value))
                        return;
                }
                _currentUnit = value;
                // OnUnitChanged runs only when values are already prepared. Otherwise the next
                // PrepareValues picks up the new unit.
                if (_values != null)
                    OnUnitChanged();
                OnPropertyChanged("Unit");
                Modified = true;
            }
        }

        protected Range _range;

        public Range Range
        {
            get
            {
                if (_values == null)
                    PrepareValues();
                return _range;
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value)
                    return;
                _title = value;
                OnPropertyChanged("Title");
                Modified = true;
            }
        }

        private bool _visible = true;
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged("Visible");
                Modified = true;
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                // Selection changes raise a notification but do not mark the state as modified.
                OnPropertyChanged("IsSelected");
            }
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                if (value >= 0) // a reading picked; the channel panel's click clears every pick
                    IsSelected = true;
                OnPropertyChanged("SelectedIndex");
            }
        }

        private ViewStateHeaderMode _headerMode;
        public ViewStateHeaderMode HeaderMode
        {
            get { return _headerMode; }
            set
            {
                if (_headerMode == value)
                    return;
                _headerMode = value;
                OnPropertyChanged("HeaderMode");
                // ChannelHeaderText depends on HeaderMode, so a change notification is raised for
                // it as well.
                OnPropertyChanged("ChannelHeaderText");
                Modified = true;
            }
        }

        /// <summary>
        /// Gets the Channel header text.
        /// </summary>
        public abstract string ChannelHeaderText { get; }

        private string _valueStringFormat;

        public string ValueStringFormat
        {
            get { return _valueStringFormat; }
            protected set
            {
                if (_valueStringFormat != value)
                {
                    _valueStringFormat = value;
                    OnPropertyChanged("ValueStringFormat");
                }
            }
        }

        public static string GetValueStringFormat(int precision)
        {
            // For example, precision 0 gives "0" and precision 3 gives "0.000".
            if (precision == 0)
                return "0";
            return string.Format("0.{0}", new string('0', precision));
        }

        protected void UpdateValueStringFormat(int precision)
        {
            ValueStringFormat = GetValueStringFormat(precision);
        }

        private AnnotationDictionary _annotations;
        public AnnotationDictionary Annotations
        {
            get
            {
                return _annotations;
            }
            protected set
            {
                _annotations = value;
            }
        }

        #region Constructor

        public ViewStateBase()
        {
            // HeaderMode and Title both set Modified here, so a new instance starts out modified.
            HeaderMode = (ViewStateHeaderMode)Properties.Settings.Default.DefaultViewHeaderText;
            // _currentUnit is written directly so that the first unit bypasses ValidateUnit and
            // OnUnitChanged. ViewBaseUnit goes through its setter and raises PropertyChanged.
            ViewBaseUnit = _currentUnit = None.Instance;
            // The field is used so that IsSelected is not set. -1 means no reading is picked.
            _selectedIndex = -1;
            Title = string.Empty;
            this.Annotations = new AnnotationDictionary();
        }

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        protected ViewStateBase(SerializationInfo info, StreamingContext ctxt)
            : this()
        {
            // Annotations are written only in File contexts (see GetObjectData) but read in every
            // context except Persistence, so the two checks must be kept in step. The dictionary
            // created by this() is replaced here.
            if (ctxt.State != StreamingContextStates.Persistence)
            {
                var annotation = (VSAnnotation[])info.GetValue("Annotations", typeof(VSAnnotation[]));
                Annotations = new AnnotationDictionary();
                foreach (var item in annotation)
                {
                    Annotations.Add(item.Index, item);
                }
            }
            Title = info.GetString("Title");
            Visible = info.GetBoolean("Visible");
            IsSelected = info.GetBoolean("IsSelected");
            // A non-negative index also sets IsSelected to true, which can override the value just
            // restored.
            SelectedIndex = info.GetInt32("SelectedIndex");
            HeaderMode = (ViewStateHeaderMode)info.GetValue("HeaderMode", typeof(ViewStateHeaderMode));
            // This runs the derived ValidateUnit and, if values are already prepared,
            // OnUnitChanged before the derived deserialization constructor body has run. A null
            // stored unit leaves None in place.
            Unit = (Unit)info.GetValue("Unit", typeof(Unit));
            // The property setters above set Modified to true, so it is reset here to mark a
            // freshly loaded view state as unchanged.
            Modified = false;
        }

        #endregion Constructor

        #region Gets and Sets

        /// <summary>
        /// Prepares the values to display.
        /// </summary>
        protected abstract void PrepareValues();

        /// <summary>
        /// Validates whether the new unit can be applied.
        /// </summary>
        protected abstract bool ValidateUnit(Unit newUnit);

        /// <summary>
        /// Occurs when the units changed after all resources associated with the unit have been released.
        /// </summary>
        protected abstract void OnUnitChanged();

        #region Annotations

        /// <summary>
        /// Gets the annotations.
        /// </summary>
        protected abstract void GetAnnotations();
        #endregion

        #endregion Gets and Sets

        /// <summary>
        /// Dispose only forwards to OnDispose, so derived classes put their cleanup there.
        /// </summary>
        public void Dispose()
        {
            this.OnDispose();
        }

        /// <summary>
        /// When overridden in a derived class, executes the custom actions when the OnDispose method is called.
        /// </summary>
        public virtual void OnDispose()
        {
        }

        #region ViewStateBase Members

        long _databaseKey;
        public long DatabaseKey
        {
            get { return this._databaseKey; }
            set { this._databaseKey = value; }
        }

        #endregion

        /// <summary>
        /// Gets data to serialize
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (context.State == StreamingContextStates.File)
                info.AddValue("Annotations", this.Annotations.Values.ToArray());
            info.AddValue("Title", this.Title);
            info.AddValue("Unit", this.Unit);
            info.AddValue("Visible", this.Visible);
            info.AddValue("IsSelected", this.IsSelected);
            info.AddValue("SelectedIndex", this.SelectedIndex);
            info.AddValue("HeaderMode", this.HeaderMode);
            // Serializing counts as saving, so the modified flag is cleared.
            Modified = false;
        }

        /// <summary>
        /// Updates the range.
        /// </summary>
        /// <param name="newItem">The new item.</param>
        protected void UpdateRange(DBox newItem)
        {
            // This reads the Range property rather than the field, so values are prepared first if
            // needed. For example, a range of (2, 5) and a new value of 7 give (2, 7).
            Range currentRange = Range;
            _range = new Range(Math.Min(newItem.Value, currentRange.Minimum), Math.Max(newItem.Value, currentRange.Maximum));
        }

        /// <summary>
        /// Updates the range.
        /// </summary>
        protected void UpdateRange()
        {
            // Min and Max throw on an empty sequence, so an empty series gets a range of (0, 0).
            // _values must not be null here.
            if (_values.Count == 0)
            {
                _range = new Range(0, 0);
                return;
            }

            _range = new Range(_values.Select(a => a.Value).Min(), _values.Select(a => a.Value).Max());
        }

        protected static PrecisionResolution GetPrecisionResolution(Unit baseUnit, Channel channel, Unit unit, double deviceReadingIntervalSeconds)
        {
            PrecisionResolution retVal;
            if ((channel.HasThermocouple && channel.DisplayUnit.Type == unit.Type) || (!channel.HasThermocouple && channel.SensorUnit.Type == unit.Type))
            {
                // the display unit give false precisions (e.g. converting 10 mV units toggles between 10 mV and 0000 10 mV)
                retVal = new PrecisionResolution(ConvertResolution(channel.SensorUnit, channel, unit));
            }
            else if (unit is EngineeringUnit || unit is DerivedUnit)
            {
                // When the values are not originally in the same unit type, is engineering, or is derived it must have a way to get the resolution of the values.
                // For Rate Unit, the convert abstract method takes into account 
                var readingIntervalSeconds = unit is RateUnit ? deviceReadingIntervalSeconds : 1;
                // Get precision of relative gain times sensor unit resolution.
                int precision = (channel.Resolution * channel.SensorUnit.GetRelativeGain(unit, readingIntervalSeconds)).GetPrecision();
                // Take the greater of the two precision, taking GetRelativeGain into account
                precision = Math.Max(precision, channel.SensorUnit.Convert(1, unit, readingIntervalSeconds).GetPrecision());
                // The finer of the two precisions is kept, so that neither the gain-scaled channel
                // resolution nor a single converted unit is rounded away.
                retVal = new PrecisionResolution(precision);
            }
            else if (channel.HasThermocouple && channel.SensorUnit.Type == unit.Type && channel.SensorUnit.Base != unit.Base)
            {
                // Occurs when a Thermocouple has a temperature display unit and has a temperature sensor and a temperature channel is selected.
                // Get resolution of display unit and perform relative gain.
                retVal = new PrecisionResolution(Math.Pow(10, -channel.SensorUnit.RoundDigits) * channel.SensorUnit.GetRelativeGain(unit));
            }
            else if (channel.SensorUnit.Type == UnitType.Temperature && unit.Type == UnitType.DifferentialTemperature)
            {
                // Occurs when a temperature channel is selected but the view base unit is DifferentialTemperature (such as F).
                // Get resolution of sensor unit and perform relative gain.
                // Note that precision is reduced by 1, this is because the sensor unit resolves the temperature differently (ie. vaulue.0244f resolves to value.0f on sensor unit but value.024, value.02, after differential transform).
                var resolutionUnit = Math.Pow(10, -(channel.Resolution.GetPrecision() - 1));

                double resolution = resolutionUnit * TemperatureC.Instance.GetRelativeGain(unit, resolutionUnit);
                retVal = new PrecisionResolution(resolution);
            }
            else
            {
                // In this fallback the unit's RoundDigits sets both precision and resolution. For
                // example, 2 gives precision 2 and resolution 0.01.
                retVal = new PrecisionResolution(unit.RoundDigits);
            }
            return retVal;
        }

        protected static double ConvertResolution(Unit baseUnit, Channel channel, Unit unit, double readingIntervalSeconds = 1)
        {
            // When the target is the base unit or the thermocouple display unit, no conversion is
            // needed and the channel resolution is returned as is.
            if (unit == baseUnit || (channel.HasThermocouple && channel.DisplayUnit == unit))
            {
                return channel.Resolution;
            }
            else if (channel.HasThermocouple)
            {
                // Abs keeps the resolution non-negative whatever the sign of the relative gain.
                return Math.Abs(channel.Resolution * channel.DisplayUnit.GetRelativeGain(unit));
            }
            return Math.Abs(channel.Resolution * baseUnit.GetRelativeGain(unit, readingIntervalSeconds));
        }

        /// <summary>
        /// This pairs a resolution with its precision. Whichever constructor is used, the other
        /// field is derived from the value given. For example, precision 3 gives resolution 0.001.
        /// A default instance holds 0 for both.
        /// </summary>
        protected struct PrecisionResolution
        {
            private readonly double resolution;
            private readonly int precision;
            internal PrecisionResolution(double resolu, int preci)
            {
                this.resolution = resolu;
                this.precision = preci;
            }
            internal PrecisionResolution(double resolu)
            {
                this.resolution = resolu;
                this.precision = resolu.GetPrecision();
            }
            internal PrecisionResolution(int preci)
            {
                this.precision = preci;
                // Resolution is 10 raised to the negative precision. For example, precision 2
                // gives 0.01.
                this.resolution = Math.Pow(10, -preci);
            }

            internal double Resolution { get { return resolution; } }
            internal int Precision { get { return precision; } }
            internal double AsDouble() { return resolution; }
        }

        protected struct rf
        {
            private readonly PrecisionResolution value;
            internal rf(int precision) { value = new PrecisionResolution(precision); }
            internal int fbz() { return value.Precision; }
            internal double dlb() { return value.Resolution; }
        }

        public const string PropIsSelected = "IsSelected";
        public Unit BaseUnit { get { return ViewBaseUnit; } }
        public Unit DisplayUnit { get { return Unit; } }
    }
    #endregion
}
