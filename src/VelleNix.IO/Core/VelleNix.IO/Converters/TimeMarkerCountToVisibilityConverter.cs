using LORRIRIA.Reports;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter to convert time markers (or a collection of them) into visibility.
    /// </summary>
    public sealed class TimeMarkerCountToVisibilityConverter : IValueConverter
    {
        private static readonly TimeMarkerCountToVisibilityConverter instance = new TimeMarkerCountToVisibilityConverter();

        /// <summary>
        /// Gets the static instance of this class.
        /// </summary>
        public static TimeMarkerCountToVisibilityConverter Instance => instance;

        /// <summary>
        /// Converts a item count into visibility.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Takes the MTReport itself, not a count; a value that is not a report gives null
            // rather than a Visibility.
            MTReport report = value as MTReport;
            if (report == null)
                return null;

            // Only Graph and Grid reports show markers; every other report type collapses even
            // with visible markers.
            if (report.Type == ReportType.Graph || report.Type == ReportType.Grid)
            {
                // Toggling IsVisible later does not rerun this unless the bound report is raised
                // again.
                if (report.TimeMarkerCollections.Any(x => x.IsVisible))
                    return Visibility.Visible;
            }

            return Visibility.Collapsed;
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
