using System;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using VelleNix.Configuration;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Converts a <see cref="VelleNix.Device" /> into a <see cref="uint" /> based on a given <see cref="ConfigTypes"/>. 
    /// </summary>
    public sealed class UInt32DiagnosticConverter : IValueConverter
    {
        /// <summary>
        /// The local instance.
        /// </summary>
        private static UInt32DiagnosticConverter instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static UInt32DiagnosticConverter Instance
        {
            // Creates one shared converter on first access, so every binding that uses Instance
            // gets the same object.
            get
            {
                if (instance == null)
                {
                    instance = new UInt32DiagnosticConverter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns a <see cref="uint" />.
        /// </summary>
        /// <param name="value">The given VelleNix device.</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">The associated <see cref="ConfigTypes"/>.</param>
        /// <param name="culture"></param>
        /// <returns><see cref="uint"/> for the given parameter.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Device dev = value as Device;
            ConfigTypes type;
            // The converter parameter names the ConfigTypes member to read; Enum.TryParse also
            // accepts numeric text. An unparsed name, or a value that is not a Device, returns
            // null.
            if (Enum.TryParse(parameter.ToString(), out type))
            {
                if (dev != null)
                {
                    // A parameter stored under that type but not as UInt32ConfigParameter yields
                    // an empty string rather than null, so the target shows blank text.
                    UInt32ConfigParameter param = dev.ConfigParameters[type] as UInt32ConfigParameter;
                    if (param != null)
                        return param.Value;
                    else
                        return string.Empty;
                }
            }
            return null;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter">The associated <see cref="ConfigTypes"/>.</param>
        /// <param name="culture"></param>
        /// <returns>Throws <see cref="NotSupportedException"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
