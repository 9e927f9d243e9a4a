/*
 * Turns the humidity ratio computed by the base channel into relative humidity in percent, and
 * converts it further when the display unit differs from %RH. The view base unit is held at %RH,
 * and only display units that ValidateUnit accepts are applied.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text;
using static VelleNix.Device;
using VelleNix.Units;
using LORRIRIA.Reports;

namespace LORRIRIA.Reports.DSViewStates
{
	/// <summary>Relative Humidity [%RH] – Used to view psychrometric relative humidity values calculated from the humidity ratio</summary>
	[Serializable]
	public class RHMathChannel : HumidityRatioMathChannel
	{
		private readonly Unit _defaultUnit = VelleNix.Units.HumidityRH.Instance;

		public RHMathChannel()
		{
            Title = VelleNix.Properties.UnitsRes.RelativeHumidityDesc;

            var temp = _defaultUnit;

			ViewBaseUnit = temp;
            Unit = temp;

			UpdatePrecisionResolution();
		}

		protected RHMathChannel(SerializationInfo info, StreamingContext context) : base(info, context) {}

		public override string Description { get { return LORRIRIA.Properties.MathChannelRes.RHChannelDesc; } }

		protected override void UpdatePrecisionResolution()
		{
		    // Uses the current unit's round digits, or 2 when no unit is set, to derive Precision
		    // and Resolution.
		    var resolution = (Unit == null ? 2 : Unit.RoundDigits);
            var helper = new ViewStateBase.rf(resolution);

			Precision = helper.fbz();
			Resolution = helper.dlb();
		}

		protected override bool ValidateUnit(Unit newUnit)
		{
			if (newUnit != null)
			{
				// A unit is accepted if it has the default unit's type or appears among that
				// unit's conversion types; null is rejected.
				return newUnit.Type == _defaultUnit.Type ? true : _defaultUnit.ConversionTypes.Contains(newUnit.Type);
			}

			return false;
		}

		protected override bool UpdateUnit(Unit baseUnit, Unit viewUnit)
		{
			//we need to force the view base unit to RH
			ViewBaseUnit = _defaultUnit;

			// Returns false and leaves Unit unchanged when the view unit is rejected or is already
			// the current unit.
			bool retval = this.ValidateUnit(viewUnit) && viewUnit != Unit;

			if (retval)
			{
				Unit = viewUnit;
			}

			return retval;
		}

		protected override double ConvertFromHumidityRatio(double humidityRatio,  double dryBulbTemperatureCelsius, double wetBulbTemperatureCelsius, double pressurePascals)
		{
			// The calculator result is multiplied by 100 to express it in the %RH default unit.
			double retval = _calc.GetRelHumFromHumRatio(dryBulbTemperatureCelsius, humidityRatio, pressurePascals) * 100;

			if (Unit != _defaultUnit)
			{
				retval = _defaultUnit.Convert(retval, Unit, dryBulbTemperatureCelsius, TemperatureC.Instance);
			}

			return retval;
		}
	}
}
