/*
 * Base class for horizontal graph lines drawn at one value in a given unit, with a label that
 * shows that value. The value is kept in display units in _displayValue and rounded to a precision
 * each subclass supplies through GetPrecision. It is converted to and from the graph's normalised
 * scale through the report's Normaliser. Changing the unit or the value, or attaching a report,
 * recomputes precision or label text and re-places the line and label. UseDefaultColor chooses
 * between DefaultBrush and the base class brush, and it is the only field this class adds to
 * serialisation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Media;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Properties;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    public abstract class ValueLine
        : GraphLine
    {
        public ValueLine()
            : base()
        {

        }

        protected ValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
			// Entries are scanned rather than read directly, because GetBoolean throws
			// SerializationException when the name is absent. Data without the entry keeps the
			// default of true.
			foreach (SerializationEntry serializedValue in info)
			{
				if (serializedValue.Name == "UseDefaultColor")
				{
					this.UseDefaultColor = info.GetBoolean(serializedValue.Name);
				}
			}
        }
        #region Commons
        #region Unit/Display
        private VelleNix.Units.Unit _unit;
        /// <summary>
        /// Most probably MKT Unit
        /// </summary>
        public VelleNix.Units.Unit Unit
        {
            get { return _unit; }
            set
            {
                if (!_unit.Matches(value))
                {
                    VelleNix.Units.Unit oldUnit = _unit;
                    _unit = value;
                    OnUnitChanged(oldUnit, _unit);
                    OnPropertyChanged("Unit");
                    OnPropertyChanged("LabelText");
                }
            }
        }

        private double _displayValue;
        protected double DisplayValue
        {
            get { return _displayValue; }
        }

        #endregion
        #region Appearance
        /// <summary>
        /// Boolean flag to override the measurement graph line color mapping.
        /// </summary>
        public bool UseDefaultColor
        {
            get { return _useDefaultColor; }
            set 
            {
                if (_useDefaultColor == value)
                {
                    return;
                }
                _useDefaultColor = value;
                OnPropertyChanged("UseDefaultColor");
                OnPropertyChanged("LabelText");
            } 
        }
        private bool _useDefaultColor = true;

        private SolidColorBrush _defaultBrush = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// The default color that is applied when UseDefaultColor is true. This cannot be overridden during serialization.
        /// </summary>
        protected SolidColorBrush DefaultBrush
        {
            get { return _defaultBrush; }
            set
            {
                if (_defaultBrush != value)
                {
                    this._defaultBrush = value;
                    this.OnPropertyChanged("DefaultBrush");
                    this.OnPropertyChanged("LabelText");
                    this.OnPropertyChanged("LineBrush"); // the line and label are drawn with it while the default colour is used
                }
            }
        }
        #endregion

        /// <summary>
        /// The backing field starts false, so a line stays hidden until a subclass sets this. Each
        /// change also re-places the label.
        /// </summary>
        protected bool CanBeVisible
        {
            get { return _canBeVisible; }
            set
            {
                if (_canBeVisible == value)
                {
                    return;
                }
                this._canBeVisible = value;
                OnPropertyChanged("CanBeVisible");
                OnPropertyChanged("IsVisible"); // the line and label show by it
                UpdateLabelPlacement();
            }
        }

        public sealed override bool IsVisible
        {
            get
            {
                // The line shows only when both the subclass condition and the user's choice allow
                // it.
                return CanBeVisible && IsUserVisible;
            }
        }

        protected override System.Windows.Controls.Orientation Orientation
        {
            get
            {
                return Orientation.Horizontal;
            }
        }
        #endregion

        protected override SolidColorBrush GetBrush()
        {
            // While UseDefaultColor is set, DefaultBrush wins over the base class brush.
            return (this.UseDefaultColor) ? this._defaultBrush : base.GetBrush();
        }

        private bool _canBeVisible;

        #region Unit
        /// <summary>
        /// Raised when the Unit property has been changed
        /// </summary>
        /// <param name="oldUnit">The previous unit found in the Unit property.</param>
        /// <param name="newUnit">The unit that was set in the Unit Property</param>
        protected virtual void OnUnitChanged(Unit oldUnit, Unit newUnit)
        {
            if (this.UseDefaultColor)
            {
                // _unit already holds newUnit at this point. The colour is made fully opaque, and
                // LineBrush takes the new brush only when it has none, so a brush that was already
                // set is kept.
                System.Drawing.Color unitColor = this._unit.Color;

                this.DefaultBrush = new SolidColorBrush(Color.FromArgb(255, unitColor.R, unitColor.G, unitColor.B));

                if (this.LineBrush == null)
                {
                    this.LineBrush = this._defaultBrush;
                }
            }

             // Precision, label and placement are recomputed only once a report is attached.
             if (this.Report != null)
             {
                 UpdatePrecisionResolution();
                 UpdateLabelText();
                 UpdateLinePlacement();
                 UpdateLabelPlacement();
             }
        }
        #endregion

        /// <summary>
        /// Raised when the DisplayValue property has been changed
        /// </summary>
        /// <param name="value">The value that was set in the DisplayValue Property</param>
        protected void OnDisplayValueChanged(double value)
        {
            // The raw value is stored even without a report. It is rounded only once a report is
            // attached, because rounding needs the precision set by UpdatePrecisionResolution.
            this._displayValue = value;
            if (this.Report != null)
            {
                this._displayValue = Round(this._displayValue);
                UpdateLabelText();
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        protected override void ProcessLineValue(double value)
        {
            // Converts the normalised graph value back to display units for the line's unit base,
            // then rounds it. With precision 2, 12.3456 becomes 12.35.
            this._displayValue = this.Report.Normaliser[Unit.Base].Denormalise(value);
            this._displayValue = Round(this._displayValue);
        }

        protected override double GetNormalizedValue()
        {
            // Returns NaN when there is no unit or the normaliser has no entry for it.
            if (this.Unit != null && Report.Normaliser.ContainsUnit(this.Unit))
            {
                return Report.Normaliser[this.Unit.Base].Normalise(this._displayValue);
            }

            return double.NaN;
        }

        protected sealed override string GetFullLabel()
        {
            if (this.Unit == null)
            {
                return this.DisplayLabel;
            }

            // The value uses the format set by UpdatePrecisionResolution. A blank DisplayLabel
            // gives the value label alone; otherwise LineNameWithValueFormat combines the two.
            var valueLabel = string.Format(Resources.ValueLabelFormat, this._displayValue.ToString(this._valueFormat), this.Unit.Label);

            return string.IsNullOrWhiteSpace(this.DisplayLabel)
                ? valueLabel
                : string.Format(Resources.LineNameWithValueFormat, this.DisplayLabel, valueLabel);
        }

        protected abstract int GetPrecision();

        protected double Round(double value)
        {
            // Snaps the value to the nearest multiple of _resolution, then rounds to _precision
            // digits to drop floating-point residue. With precision 2: 12.3456 / 0.01 = 1234.56,
            // which rounds to 1235, and 1235 × 0.01 gives 12.35. While _resolution is still 0, the
            // result is NaN, so UpdatePrecisionResolution must run first.
            return Math.Round(Math.Round(value / this._resolution) * this._resolution, this._precision);
        }

		protected void provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any change to the provider's Visible or LabelText property copies the provider's
			// line brush into DefaultBrush.
			var provider = sender as DataGraphProvider;
            if (provider != null && (e.PropertyName == "Visible" || e.PropertyName == "LabelText"))
			{
                DefaultBrush = provider.LineBrush;
			}
		}

        protected void DefaultChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A unit change on the channel only re-places the line and label; the text and
            // precision are not recomputed here.
            if (e.PropertyName.Equals("Unit"))
            {
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        private string _fullLabel = string.Empty;

        private string _valueFormat = "0.0";
        private int _precision;
        private double _resolution;

        protected void UpdatePrecisionResolution()
        {
            // Precision drives both the resolution and the value format; for example, precision 1
            // gives a resolution of 0.1.
            this._precision = GetPrecision();
            this._resolution = GetResolution(this._precision);
            this._valueFormat = DSViewStates.ViewStateBase.GetValueStringFormat(this._precision);
        }

        protected virtual double GetResolution(double precision)
        {
            const double baseVal = 10;
            return Math.Pow(baseVal, -precision);
        }

        protected override void ProcessReportAttached()
        {
            this.UpdatePrecisionResolution();
        }

        public override string ToString()
        {
            return this.Name;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("UseDefaultColor", this.UseDefaultColor);
        }

        public int CompareTo(ValueLine other)
        {
            // Any line sorts before null. Otherwise lines are ordered by Name using
            // string.CompareTo, which is culture-sensitive.
            if (other == null)
            {
                return -1;
            }

            return this.Name.CompareTo(other.Name);
        }

        public override int CompareTo(object obj)
        {
            return CompareTo(obj as ValueLine);
        }
    }
}
