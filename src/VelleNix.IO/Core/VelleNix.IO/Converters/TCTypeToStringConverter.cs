using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;
using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts the thermocouple type to string
    /// </summary>
    public sealed class TCTypeToStringConverter : IValueConverter
    {
        private static readonly TCTypeToStringConverter instance = new TCTypeToStringConverter();

        /// <summary>
        /// Static instance of TCTypeToStringConverter
        /// </summary>
        public static TCTypeToStringConverter Instance => instance;

        /// <summary>
        /// Converts a TC Type to a string
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is ThermocoupleTypes))
                return string.Empty; // a combo box's cleared selection box passes null or an empty string
            var tcType = (ThermocoupleTypes)value;
            // NotApplicable is shown with the localized UserProfileDevice text instead of its enum
            // name.
            if (tcType == ThermocoupleTypes.NotApplicable)
                return Resources.UserProfileDevice;

            // Every other type shows its enum member name unlocalized, so renaming a member
            // changes the displayed text. A value with no defined member shows as its number.
            return tcType.ToString();
        }

        /// <summary>
        /// ConvertBack is not supported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
