/*
 * Summarises one dataset for the report: Recalculate pulls start, end, duration and reading count
 * from statistic objects evaluated against _clipVM. It then marks the summary Visible when any
 * visible DatasetViewState among the report children refers to the same dataset. ChildrenChanged
 * keeps one PropertyObserver per matching view state in _viewStateObservers, so toggling a view
 * state's Visible also triggers Recalculate. ValuesUpdated recalculates on any other value change
 * it is attached to.
 */
using System;
using System.Linq;
using VelleNix;
using MTCommon;
using System.Windows;
using LORRIRIA.Reports.Statistics;
using System.Collections.Generic;
using System.Collections.Specialized;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Linq.Expressions;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// View model representing a Dataset Summary.
    /// </summary>
    public partial class DatasetSummaryVM : NotifyPropertyChangedBase
    {
        private DatasetViewState _datasetViewState;
        private DataViewChildrenCollection _reportChildren;
        #region Properties

        private readonly ClippedDatasetVM _clipVM;
        private readonly Dictionary<DatasetViewState, PropertyObserver<DatasetViewState>> _viewStateObservers;
        private readonly StartTimeStatistic _startTimeStatistic;
        private readonly EndTimeStatistic _endTimeStatistic;
        private readonly CountStatistic _countStatistic;
        private readonly DurationStatistic _durationStatistic;

        /// <summary>
        /// The dataset to be summarized
        /// </summary>
        public Dataset Dataset { get { return _datasetViewState.Dataset; } }

        /// <summary>
        /// Held as object because it takes whatever the statistic returns; the owning collection
        /// only uses it when it is a DateTime.
        /// </summary>
        private object _startTime;
        /// <summary>
        /// The start time of the dataset
        /// </summary>
        public object StartTime { get { return _startTime; } set { if (Object.Equals(_startTime, value)) return; _startTime = value; OnPropertyChanged(nameof(StartTime)); } }

        private object _endTime;
        /// <summary>
        /// The end time of the dataset
        /// </summary>
        public object EndTime { get { return _endTime; } set { if (Object.Equals(_endTime, value)) return; _endTime = value; OnPropertyChanged(nameof(EndTime)); } }

        private int _readings;
        /// <summary>
        /// The number of readings in the dataset
        /// </summary>
        public int Readings { get { return _readings; } set { if (Object.Equals(_readings, value)) return; _readings = value; OnPropertyChanged(nameof(Readings)); } }

        private Visibility _visibility;
        /// <summary>
        /// The visibility state of the dataset
        /// </summary>
        public Visibility Visibility { get { return _visibility; } set { if (Object.Equals(_visibility, value)) return; _visibility = value; OnPropertyChanged(nameof(Visibility)); } }

        private object _duration;
        /// <summary>
        /// The total duration of the given dataset
        /// </summary>
        public object Duration { get { return _duration; } set { if (Object.Equals(_duration, value)) return; _duration = value; OnPropertyChanged(nameof(Duration)); } }

        #endregion Properties

        internal void RefreshLocalization()
        {
            // A null property name follows the INotifyPropertyChanged convention for "all
            // properties changed", so every binding re-reads and reformats its value.
            OnPropertyChanged(null);
        }

        private void Recalculate()
        {
            StartTime = _startTimeStatistic.GetResult(_clipVM, false);
            EndTime = _endTimeStatistic.GetResult(_clipVM, false);
            Duration = _durationStatistic.GetResult(_clipVM, false);
            Readings = (int) _countStatistic.GetResult(_clipVM, false);
            // Example: with two view states for this dataset, one hidden and one shown, the count
            // is 1, so the summary is Visible; with both hidden it collapses.
            Visibility = _reportChildren.ToArray().OfType<DatasetViewState>().Count(c => c.Visible && c.Dataset == _datasetViewState.Dataset) > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        #region Observers

        /// <summary>
        /// Guards _viewStateObservers so adds and removals from different callers do not
        /// interleave.
        /// </summary>
        private readonly object _observerLock;

        private void ValuesUpdated(object sender, EventArgs e)
        {
            Recalculate();
        }

        private void ChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Without a view state there is no dataset to match children against, so changes are
            // ignored.
            if (_datasetViewState == null)
                return;

            // Only view states for this summary's dataset get observers; Recalculate still runs
            // for any change because visibility scans all children.
            if (e.NewItems != null)
                foreach (var d in e.NewItems.OfType<DatasetViewState>().Where(d => d.Dataset == _datasetViewState.Dataset))
                {
                    AddObserver(d);
                }

            if (e.OldItems != null)
                foreach (var d in e.OldItems.OfType<DatasetViewState>().Where(d => d.Dataset == _datasetViewState.Dataset))
                {
                    RemoveObserver(d);
                }

            Recalculate();
        }
        #endregion Observers

        #region View State Observers

        /// <summary>
        /// Dictionary.Add throws if the same view state is added twice, so each state must be
        /// removed before it is observed again.
        /// </summary>
        private void AddObserver(DatasetViewState state)
        {
            var observer = new PropertyObserver<DatasetViewState>(state)
                .RegisterHandler(((Expression<Func<DatasetViewState, object>>)(d => d.Visible)), _ => Recalculate());

            lock (_observerLock)
                _viewStateObservers.Add(state, observer);
        }

        private void RemoveObserver(DatasetViewState state)
        {
            // Removing a state that was never observed is a no-op because of the key check.
            lock (_observerLock)
                if (_viewStateObservers.ContainsKey(state))
                {
                    _viewStateObservers[state].UnregisterHandler(((Expression<Func<DatasetViewState, object>>)(d => d.Visible)));
                    _viewStateObservers.Remove(state);
                }
        }

        #endregion View State Observers
    }
}
