/*
 * Turns a channel into the label of its preference unit for a WPF multi-binding, showing an empty
 * label when the inputs cannot be resolved.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix.Channels;
using VelleNix.Configuration;
using VelleNix.Units;
using MTCommon.Extensions;

namespace LORRIRIA
{
	public sealed class UnitToPrefUnitLabelConverter : IMultiValueConverter
	{
		private static readonly UnitToPrefUnitLabelConverter instance = new UnitToPrefUnitLabelConverter();
		public static UnitToPrefUnitLabelConverter Instance
		{
			get { return instance; }
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values[0] == null)
				return string.Empty;

			var channel = values[0] as Channel;
			var isStatistics = false;
			var isEnabled = false;

			// The optional second value supplies the engineering-unit enabled flag. Any other
			// value leaves the flag false.
			if (values.Length >= 2 && values[1] != null && values[1] is EngineeringUnitStatus)
			{
				isEnabled = (values[1] as EngineeringUnitStatus).Enabled;
			}

			// The converter parameter must parse as a boolean, e.g. "True" selects the statistics
			// preference. A non-Channel first value or a missing or unparsable parameter gives an
			// empty label.
			if (channel == null || parameter == null || !bool.TryParse(parameter.ToString(), out isStatistics))
				return string.Empty;

		    var prefUnit = UnitConverter.GetPreferenceUnit(channel, isStatistics, isEnabled);
			if (prefUnit == null)
				return string.Empty;

			return prefUnit.Label;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Conversion is one-way only.
			throw new NotSupportedException();
		}
	}
}
