using LORRIRIA.Reports.Graph;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Class that provides Xaml binding convertion to <see cref="Graph.ValueLine"/>
    /// </summary>
    public sealed class ValueLineCountToVisibilityConverter : IValueConverter
    {
        #region Fields (1) 

        /// <summary>
        /// The converter holds no state, so this one instance can be shared by all bindings.
        /// </summary>
        private static readonly ValueLineCountToVisibilityConverter instance = new ValueLineCountToVisibilityConverter();

        #endregion Fields 

        #region Properties (1) 

        /// <summary>
        /// Provides a <see cref="ValueLineCountToVisibilityConverter"/> instance
        /// </summary>
        public static ValueLineCountToVisibilityConverter Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        /// <summary>
        /// Converts <see cref="LORRIRIA.Reports.MTReport"/> to <see cref="System.Windows.Visibility"/>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            LORRIRIA.Reports.MTReport report = value as LORRIRIA.Reports.MTReport;

            if (report != null) //Checks null
            {
                // Only graph reports can be visible. Null, non-report values and other report
                // types fall through to Collapsed.
                if (report.Type == Reports.ReportType.Graph) //Checks for graph type
                {
                    // Assumes every report of type Graph is an MTGraph with non-null ValueLines.
                    // Otherwise this or the Any call below throws.
                    ObservableCollection<ValueLine> lines = (report as LORRIRIA.Reports.Graph.MTGraph).ValueLines;

                    // One visible line is enough. An empty collection or all-hidden lines gives
                    // Collapsed.
                    if (lines.Any(a => a.IsVisible))
                    {
                        return Visibility.Visible;
                    }
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Not used
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way only. A binding that writes back gets this exception.
            throw new NotSupportedException();
        }

        #endregion Methods 
    }
}
