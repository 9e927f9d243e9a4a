/*
 * A shared multi-binding converter that formats a statistic with its unit: values[0] is the
 * statistic and values[1] a Unit. Text that does not parse as a double is returned as is;
 * otherwise the value and the unit's label go through the resource format string.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using VelleNix.Units;

namespace LORRIRIA
{
    internal sealed class StatisticValueToStringConverter : IMultiValueConverter
    {
        static readonly StatisticValueToStringConverter instance = new StatisticValueToStringConverter();

        public static StatisticValueToStringConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var val = values[0];
            var unit = values[1] as Unit;
            double dVal = 0;

            if (!double.TryParse(val.ToString(), out dVal))
                return val.ToString();

            // The original object, not dVal, is passed to the format.
            return string.Format(LORRIRIA.Properties.Resources.UnitLabelFormat, val, unit.Label);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
