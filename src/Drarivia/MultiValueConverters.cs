/*
 * Turns two bound numbers into a bool for a multi-binding. It returns true when the unit count is
 * exactly 2 or the row's unit value is positive. One shared instance is exposed, and conversion
 * only runs one way.
 */
using System;
using System.Windows.Data;
using System.Globalization;


namespace LORRIRIA
{
    public sealed class SelectedPrefUnitToEnabledConverter : IMultiValueConverter
    {
        public static SelectedPrefUnitToEnabledConverter Instance
        {
            get { return instance; }
        }
        private static readonly SelectedPrefUnitToEnabledConverter instance =
            new SelectedPrefUnitToEnabledConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
          	// this converter expects two values, otherwise just return False
        	if(values.Length < 2)
        	{
				return false;
			}
			// Convert.ToInt32 maps a null binding value to 0 and throws on values it cannot
			// convert.
			int rowPrefUnits = System.Convert.ToInt32(values[0]);

	        int prefUnitCount = System.Convert.ToInt32(values[1]);
	        
	        // For example, count 2 and row 0 give true, while count 3 and row 0 give false.
	        return (prefUnitCount == 2 || rowPrefUnits > 0) ? true : false;
        }

        public object[] ConvertBack(
            object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Because this throws, any binding using this converter must stay one-way.
            throw new NotSupportedException();
        }

    }
}
