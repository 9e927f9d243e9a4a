/*
 * Summarizes one dataset, clipped to the report's date range, and keeps the summary current. The
 * constructor routes the clipped view's ValuesUpdateEvent to ValuesUpdated, follows the report's
 * children, adds an observer for each view state already showing the same dataset, and then calls
 * Recalculate. Dispose undoes these hookups and nulls the view state, which marks the object as
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;

namespace LORRIRIA.Reports
{
    public partial class DatasetSummaryVM : IDisposable
    {
        /// <summary>
        /// Summarizes the dataset of <paramref name="datasetViewState"/> within the report's date range.
        /// </summary>
        public DatasetSummaryVM(DataViewChildrenCollection reportChildren, DatasetViewState datasetViewState, DateRangeViewModel dateRange)
        {
            _reportChildren = reportChildren;
            _datasetViewState = datasetViewState;
            _observerLock = new object();
            _viewStateObservers = new Dictionary<DatasetViewState, PropertyObserver<DatasetViewState>>();
            _startTimeStatistic = new StartTimeStatistic();
            _endTimeStatistic = new EndTimeStatistic();
            _countStatistic = new CountStatistic();
            _durationStatistic = new DurationStatistic();

            _clipVM = new ClippedDatasetVM(datasetViewState, dateRange);
            _clipVM.ValuesUpdateEvent += ValuesUpdated;
            _reportChildren.CollectionChanged += ChildrenChanged;
            // Works on an array copy of the children. It matches on the same Dataset, so it also
            // picks up other views of this dataset, and this view state itself when it is among
            // the children.
            foreach (var d in _reportChildren.ToArray().OfType<DatasetViewState>().Where(d => d.Dataset == datasetViewState.Dataset))
                AddObserver(d);

            // Runs last, after the statistics, the clipped view and the observers all exist.
            Recalculate();
        }

        // The dataset's logger, as the printed dataset columns name it.
        public string SerialNumber { get { return Dataset.Device.SerialNumber; } }

        public string DeviceID { get { return Dataset.Device.ID; } }

        public string DeviceName { get { return Dataset.Device.Name; } }

        public VelleNix.Device.ReadingRateInfo RecordingRate { get { return Dataset.ReadingRate; } }

        public VelleNix.Device Calibration { get { return Dataset.Device; } }

        public void Dispose()
        {
            // A null view state means Dispose has already run, so a second call does nothing.
            if (_datasetViewState == null)
                return;

            _reportChildren.CollectionChanged -= ChildrenChanged;
            _clipVM.ValuesUpdateEvent -= ValuesUpdated;
            // Loops over a copy of the keys, so the loop is unaffected if RemoveObserver changes
            // the dictionary.
            foreach (var d in _viewStateObservers.Keys.ToArray())
                RemoveObserver(d);
            // Disposed only after its event has been unhooked above.
            _clipVM.Dispose();
            _datasetViewState = null;
        }
    }
}
