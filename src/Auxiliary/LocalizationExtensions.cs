using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Provides a <see cref="DayOfWeekFormatPatternConverter"/> instance that uses the currently set user interface culture when its <see cref="IValueConverter.Convert"/> method is called.
    /// </summary>
    public sealed partial class CultureAwareDayOfWeekFormatPatternConverter : IValueConverter
    {
        /// <summary>
        /// Created once, when the type is first used, and shared by every binding through Instance.
        /// The class has no fields, so calls do not affect each other.
        /// </summary>
        static readonly CultureAwareDayOfWeekFormatPatternConverter instance = new CultureAwareDayOfWeekFormatPatternConverter();

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The singleton instance.</value>
        public static CultureAwareDayOfWeekFormatPatternConverter Instance
        {
            get { return instance; }
        }

        #region IValueConverter Members

        /// <summary>Converts a <see cref="DayOfWeek"/> value to a format pattern character using the currently set user interface culture.</summary>
        /// <param name="value">A <see cref="DayOfWeek"/> value.</param>
        /// <param name="targetType">The target type, which should be a <c>string</c> type.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>A format pattern character.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //use WPFLocalizeExtension's Culture instead of Thread.CurrentThread.CurrentCulture
            System.Globalization.CultureInfo cultureToUse = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture;

            // The culture argument from the binding is replaced by the LocalizeDictionary culture.
            // The pattern therefore follows the language chosen through WPFLocalizeExtension, even
            // when the binding supplies a different culture. A new Actipro converter is created on
            // every call.
            return new ActiproSoftware.Windows.Data.DayOfWeekFormatPatternConverter().Convert(value, targetType, parameter, cultureToUse);
        }

        #endregion
    }

    /// <summary>
    /// Gets the culture name based on the culture value that is being passed to it.
    /// </summary>
    public sealed partial class CultureNameConverter : IValueConverter
    {
        static readonly CultureNameConverter instance = new CultureNameConverter();

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The singleton instance.</value>
        public static CultureNameConverter Instance
        {
            get { return instance; }
        }

        #region IValueConverter Members

        /// <summary>Converts a <see cref="System.Globalization.CultureInfo"/> value to its string name representation using the specified culture.</summary>
        /// <param name="value">A <see cref="System.Globalization.CultureInfo"/> value.</param>
        /// <param name="targetType">The target type, which should be a <c>string</c> type.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">The culture to use in the conversion.</param>
        /// <returns>The name of the culture.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Globalization.CultureInfo outputCulture = value as System.Globalization.CultureInfo;
            // Null, or any value that is not a CultureInfo, falls through to a null result. The
            // name is title-cased with the culture's own casing rules, so "français (France)"
            // becomes "Français (France)".
            if (outputCulture != null)
                return outputCulture.TextInfo.ToTitleCase(outputCulture.NativeName);

            return null;
        }

        #endregion
    }
}
