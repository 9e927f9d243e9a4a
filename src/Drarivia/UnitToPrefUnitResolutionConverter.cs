/*
 * Gives a WPF multi-binding the step size for a channel shown in its preference unit. It falls
 * back to 0.001 when the channel, parameter or preference unit cannot be resolved.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VelleNix.Channels;
using VelleNix.Configuration;
using VelleNix.Units;
using MTCommon.Extensions;
namespace LORRIRIA
{
	public sealed class UnitToPrefUnitResolutionConverter : IMultiValueConverter
	{
		private static readonly UnitToPrefUnitResolutionConverter instance = new UnitToPrefUnitResolutionConverter();
		public static UnitToPrefUnitResolutionConverter Instance
		{
			get { return instance; }
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// A null first value yields an empty string rather than the numeric fallback.
			if (values[0] == null)
				return string.Empty;

			var channel = values[0] as Channel;
			var isStatistics = false;
			var isEnabled = false;
			var default_value = 0.001;

			if (values.Length >= 2 && values[1] != null && values[1] is EngineeringUnitStatus)
			{
				isEnabled = (values[1] as EngineeringUnitStatus).Enabled;
			}

			if (channel == null || parameter == null || !bool.TryParse(parameter.ToString(), out isStatistics))
				return default_value;

			var prefUnit = UnitConverter.GetPreferenceUnit(channel, isStatistics, isEnabled);
			if (prefUnit == null)
				return default_value;

			// If the display unit cannot convert to the preference unit, the step comes from the
			// rounding digits, e.g. RoundDigits 3 gives 10^-3 = 0.001. Otherwise the channel
			// resolution is scaled by the relative gain, e.g. resolution 0.01 with gain 1000 gives
			// 10.
			if (!channel.DisplayUnit.ConversionTypes.Contains(prefUnit.Type))
			{
				default_value = System.Math.Pow(10, -prefUnit.RoundDigits);
			}
			else
			{
				default_value = channel.Resolution * channel.DisplayUnit.GetRelativeGain(prefUnit);
			}

			return default_value;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
