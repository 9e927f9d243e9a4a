/*
 * Builds the rows and column definitions for printing a statistics window's dataset grid. The
 * constructor does all of the work once. It filters the grid's default collection view down to
 * visible summaries and copies them into a list. It then sets up two fixed lists of column
 * descriptions, each pairing a key and a header with a lambda that reads one value from a summary.
 * The three properties only hand back what the constructor built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Statistics;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Represents an <see cref="IGridPrintSource"/> for a StatisticsWindow's DatasetGrid.
    /// </summary>
    public class DatasetGridPrintSource : IGridPrintSource<DatasetSummaryVM>
    {
        /// <summary>
        /// The report whose Content must be a StatisticsWindow. It is used only while the
        /// constructor runs.
        /// </summary>
        private MTStatisticsView _source;
        private IList<DatasetSummaryVM> _dataObject;
        /// <summary>
        /// The main printed columns. They are wrapped read-only, so callers can't add or remove
        /// columns.
        /// </summary>
        private ReadOnlyCollection<PropertyDescription> _properties;
        /// <summary>
        /// Serial number and device ID, exposed separately through ReoccurringProperties.
        /// </summary>
        private ReadOnlyCollection<PropertyDescription> _reProperties;


        /// <summary>
        /// Initializes a new instance of <see cref="DatasetGridPrintSource"/> for a <see cref="MTStatisticsView"/>
        /// </summary>
        /// <param name="report"></param>
        public DatasetGridPrintSource(MTStatisticsView report)
        {
            // The `as` cast gives null if the report's content isn't a StatisticsWindow, and
            // reading DatasetGrid then throws NullReferenceException. So a StatisticsWindow is a
            // precondition.
            _source = report;

            // Get the collection of data assigned to this grid
            ICollectionView cv = CollectionViewSource.GetDefaultView((_source.Content as StatisticsWindow).DatasetGrid.ItemsSource);

            // Filter to only read enabled items
            cv.Filter = (a) => (a as DatasetSummaryVM).Visibility == System.Windows.Visibility.Visible;
            // Refresh applies the filter now, so the ToList copy made next holds only visible
            // summaries. Because it is a copy, later changes to the grid don't reach the printed
            // rows.
            cv.Refresh();

            // Output data into a IList
            _dataObject = cv.OfType<DatasetSummaryVM>().ToList();

            // Each description gives a key, a header text and an accessor that reads through the
            // summary's Dataset.Device.
            var reProperties = new List<PropertyDescription>
            {
                new PropertyDescription("SerialNumber", LORRIRIA.Properties.Resources.SerialNo, a => (a as DatasetSummaryVM).Dataset.Device.SerialNumber),
                new PropertyDescription("DeviceID", LORRIRIA.Properties.Resources.DeviceID, a => (a as DatasetSummaryVM).Dataset.Device.ID),
            };

            // Where a description has five arguments, the last two are a format string and a
            // converter. Start and end times use the application's date-time format. Both
            // calibration columns read the same CalibrationDate with format "d", and only their
            // converters differ: one gives the last calibration, the other the next due date.
            _properties = new ReadOnlyCollection<PropertyDescription>(new List<PropertyDescription>
            {
                new PropertyDescription("DeviceName", LORRIRIA.Properties.Resources.Model, a => (a as DatasetSummaryVM).Dataset.Device.Name),
                new PropertyDescription("StartTime", LORRIRIA.Properties.StatisticsRes.StartTimeName, a => (a as DatasetSummaryVM).StartTime, Helpers.GetDateTimeFormat(), DateTimeToStringConverter.Instance),
                new PropertyDescription("EndTime", LORRIRIA.Properties.StatisticsRes.EndTimeName, a => (a as DatasetSummaryVM).EndTime, Helpers.GetDateTimeFormat(), DateTimeToStringConverter.Instance),
                new PropertyDescription("Duration", LORRIRIA.Properties.StatisticsRes.DurationName, a => (a as DatasetSummaryVM).Duration),
                new PropertyDescription("RecordingRate", LORRIRIA.Properties.Resources.ReadingInterval, a => (a as DatasetSummaryVM).Dataset.ReadingRate),
                new PropertyDescription("Readings", LORRIRIA.Properties.Resources.Readings, a => (a as DatasetSummaryVM).Readings),
                new PropertyDescription("Calibration", LORRIRIA.Properties.Resources.LastCalibration, a => (a as DatasetSummaryVM).Dataset.Device.CalibrationDate, "d", DeviceToCalDateStringConverter.Instance),
                new PropertyDescription("Calibration", LORRIRIA.Properties.Resources.NextCalibrationDue, a => (a as DatasetSummaryVM).Dataset.Device.CalibrationDate, "d", DeviceToNextCalDueDateStringConverter.Instance),
            });

            _reProperties = new ReadOnlyCollection<PropertyDescription>(reProperties);
        }

        /// <summary>
        /// A collection of properties that should be included when printing.
        /// </summary>
        public ReadOnlyCollection<PropertyDescription> Properties
        {
            // The same instance on every get, fixed at construction.
            get { return _properties; }
        }

        /// <summary>
        /// A collection of reoccurring properties that should be included when printing.
        /// </summary>
        public ReadOnlyCollection<PropertyDescription> ReoccurringProperties
        {
            get { return _reProperties; }
        }

        /// <summary>
        /// The objects being printed.
        /// </summary>
        public IList<DatasetSummaryVM> DataObject
        {
            // The filtered snapshot taken in the constructor, with one entry per visible row in
            // grid order.
            get { return _dataObject; }
        }
    }
}
