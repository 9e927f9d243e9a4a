using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converts a <see cref="VelleNix.Device" /> into a string based on whether coefficients are configured.
    /// </summary>
    [ValueConversion(typeof(Device), typeof(string))]
    public sealed class CoefficientsConverter : IValueConverter
    {
        /// <summary>
        /// The local instance.
        /// </summary>
        private static CoefficientsConverter instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static CoefficientsConverter Instance
        {
            // Creates one shared converter on first access, so every binding that uses Instance
            // gets the same object.
            get
            {
                if (instance == null)
                {
                    instance = new CoefficientsConverter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns a string of the configured coefficient information.
        /// </summary>
        /// <param name="value">The given VelleNix device.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A string of the coefficient configuration.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only PR140 devices are checked for coefficients; a null value or any other device
            // type yields an empty string rather than a status message.
            PR140 dev = value as PR140;
            if (dev == null)
                return string.Empty;

            Pressure140LinearisationConfigParameter.LinearisationCoefficients lc = dev.LinearisationCoefficients;
            // A single nonzero coefficient counts as configured. For example, coefficients 0, 0,
            // 1.5 give CoefficientsNonZero. All zeros give CoefficientsZero, and so does an empty
            // set, because All is true on an empty sequence.
            if (!lc.All(a => (a == 0)))
                return DevicePropertiesDiagnosticsRes.CoefficientsNonZero;
            else
                return DevicePropertiesDiagnosticsRes.CoefficientsZero;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Throws <see cref="NotImplementedException"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
