using ActiproSoftware.Windows.Themes;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter to convert a theme name to an Accent visibility
    /// </summary>
    public sealed class ThemeToAccentVisibilityConverter : IValueConverter
    {
        // these themes have accents
        private static readonly string[] themesWithAccents = new string[]
        {
            ThemeName.Metro.ToString(),
            ThemeName.VistaToVS2008Bridge.ToString()
        };

        private static readonly ThemeToAccentVisibilityConverter instance = new ThemeToAccentVisibilityConverter();

        /// <summary>
        /// Gets a static instance of this class
        /// </summary>
        public static ThemeToAccentVisibilityConverter Instance => instance;

        /// <summary>
        /// Converts a theme name to a visibility
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Matching is on ToString, so either a ThemeName value or its exact, case-sensitive
            // name works. Null and any theme not listed in themesWithAccents collapse, so a new
            // theme with accents must be added to that array.
            if (value == null || !themesWithAccents.Contains(value.ToString()))
                return Visibility.Collapsed;
 
            return Visibility.Visible;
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
            throw new NotSupportedException();
        }
    }
}
