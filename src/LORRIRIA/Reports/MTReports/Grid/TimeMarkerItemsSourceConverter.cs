using LORRIRIA.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts a collection of TimeMarkerCollections to selected time markers only
    /// </summary>
    public sealed class TimeMarkerItemsSourceConverter : IValueConverter
    {
        private static readonly TimeMarkerItemsSourceConverter instance = new TimeMarkerItemsSourceConverter();

        /// <summary>
        /// Static instance of this class
        /// </summary>
        public static TimeMarkerItemsSourceConverter Instance => instance;

        /// <summary>
        /// Converts a collection of TimeMarkerCollection objects to selected time markers only.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any other type, including a non-generic collection, yields null.
            IEnumerable<TimeMarkerCollection> collections = value as IEnumerable<TimeMarkerCollection>;
            // Where is lazy and not observable: the filter runs when the target enumerates, and
            // toggling IsVisible or adding a collection does not refresh the target until the
            // bound collection itself is raised again.
            if (collections != null)
                return collections.Where(x => x.IsVisible);

            return null;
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
