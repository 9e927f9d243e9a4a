/*
 * Keeps a window onto a view state's values that is clipped to a date range. The constructor wraps
 * the view's Values in a FakeList. It then subscribes to changes of the range model's StartDate,
 * EndDate and Visible, and to the view state's ViewPointsChanged, and every one of these reruns
 * BuildValues. BuildValues works out StartIndex and EndIndex from ViewState.Time; their setters
 * push the bounds into Values.Start and Values.End, and then ValuesUpdateEvent is raised. Dispose
 * undoes both subscriptions and clears the references.
 */
#region Imports

using System;
using System.Linq;
using LORRIRIA.Reports.Grid;
using System.Collections.Generic;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Helper_Classes;

using MTCommon;

#region Custom Imports

#endregion Custom Imports

#endregion Imports

namespace LORRIRIA.Reports.Statistics
{
    public class ClippedDatasetVM : NotifyPropertyChangedBase, IDisposable
    {
        private ViewStateBase ViewStateObj = null;
        private DateRangeViewModel Potato = null;

        private PropertyObserver<DateRangeViewModel> _DateRangeObserver;
        private FakeList<DBox> _Values = null;
        private int _EndIndex = 0;
        private int _StartIndex = 0;

        public ViewStateBase ViewState
        {
            get { return ViewStateObj; }
            private set { ViewStateObj = value; }
        }

        public DateRangeViewModel DateRange
        {
            get { return Potato; }
            private set { Potato = value; }
        }

        #region Events

        public event EventHandler ValuesUpdateEvent;

        #endregion Events

        #region Properties

        public FakeList<DBox> Values { get { return _Values; } set { if (value == _Values) return; _Values = value; OnPropertyChanged("Values"); } }

        /// <summary>
        /// Values.End is written before the equality check, so the list bound is set even when the
        /// index is unchanged; Values must therefore be non-null here.
        /// </summary>
        public int EndIndex { get { return _EndIndex; } set { Values.End = value; if (value == _EndIndex) return; _EndIndex = value; OnPropertyChanged("EndIndex"); } }
        /// <summary>
        /// As with EndIndex, Values.Start is set on every assignment, and the change notification
        /// fires only when the value differs.
        /// </summary>
        public int StartIndex { get { return _StartIndex; } set { Values.Start = value; if (value == _StartIndex) return; _StartIndex = value; OnPropertyChanged("StartIndex"); } }

        #endregion Properties

        void ViewState_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e) { BuildValues(); }

        private void OnValuesUpdated()
        {
            var handler = ValuesUpdateEvent;
            if (handler != null)
                handler(this, new EventArgs());
        }

        #region Constructors

        public ClippedDatasetVM(ViewStateBase view, DateRangeViewModel rangeModel)
        {
            DateRange = rangeModel;
            ViewState = view;
            Values = new FakeList<DBox>(view.Values);
            _DateRangeObserver = new PropertyObserver<DateRangeViewModel>(rangeModel)
                .RegisterHandler((nullObj) => nullObj.StartDate, nullObj => BuildValues())
                .RegisterHandler((nullObj) => nullObj.EndDate, nullObj => BuildValues())
                .RegisterHandler((nullObj) => nullObj.Visible, nullObj => BuildValues());
            ViewState.ViewPointsChanged += ViewState_ViewPointsChanged;
            BuildValues();
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Scans forward from index 0 and returns the first index whose UTC time is not earlier
        /// than gtDate; for times 10:00, 11:00, 12:00 and gtDate 10:30 it returns 1. It assumes
        /// ascending times, and BuildValues checks beforehand that start is not after the last
        /// time, so the scan stops in range.
        /// </summary>
        public int SearchForTimeIndexGreaterThan(DateTime gtDate,IList<DateTime> times)
        {
            int timeIndex = 0;

            DateTime date = gtDate.ToUniversalTime(); 
            while(date > times[timeIndex].ToUniversalTime())
                ++timeIndex;
            return timeIndex;
        }

        /// <summary>
        /// Scans backward from the last index and returns the last index whose UTC time is not
        /// later than ltDate; for times 10:00, 11:00, 12:00 and ltDate 11:30 it returns 1.
        /// BuildValues ensures end is after the first time, so the index never drops below 0.
        /// </summary>
        public int SearchForTimeIndexLessThan(DateTime ltDate,IList<DateTime> times)
        {
            int timeIndex = times.Count - 1;

            DateTime date = ltDate.ToUniversalTime();
            while (date < times[timeIndex].ToUniversalTime())
                --timeIndex;
            return timeIndex;
        }

        public void BuildValues()
        {
            if (DateRange.Visible)
            {
                DateTime end = DateRange.EndDate.ToUniversalTime();
                DateTime start = DateRange.StartDate.ToUniversalTime();

                //Check to ensure GraphData has time 
                if ((ViewState.Values.Count == 0) || (start > ViewState.Time.Last().ToUniversalTime()) || (end <= ViewState.Time.First().ToUniversalTime()) 
                )
                {
                    // An empty window is used when there are no values or when the range lies
                    // wholly before or after the recorded times.
                    StartIndex = 0;
                    EndIndex = 0;
                }
                else
                {
                    // StartIndex is assigned first because the next line reads it.
                    StartIndex = SearchForTimeIndexGreaterThan(start,ViewState.Time);
                    // EndIndex is exclusive, one past the last time at or before end. Math.Max
                    // stops it falling below StartIndex when no time lies in the range: with times
                    // 10:00, 11:00, 12:00, a start of 10:30 and an end of 10:45 give StartIndex 1
                    // and EndIndex max(1, 0+1) = 1, an empty window.
                    EndIndex = Math.Max(StartIndex, SearchForTimeIndexLessThan(end, ViewState.Time) + 1);
                }
                OnValuesUpdated();
            }
            else
            {
                // When the range is not visible, the window spans every value.
                StartIndex = 0;
                EndIndex = ViewState.Values.Count;
                OnValuesUpdated();
            }
        }

        #endregion Methods

        #region Cleanup

        public void Dispose()
        {
            var view = ViewState;
            if (view != null)
                view.ViewPointsChanged -= ViewState_ViewPointsChanged;
            ViewState = null;

            if (_DateRangeObserver != null)
            {
                // Removes the same three property handlers that the constructor registered.
                _DateRangeObserver.UnregisterHandler((nullObj) => nullObj.StartDate);
                _DateRangeObserver.UnregisterHandler((nullObj) => nullObj.EndDate);
                _DateRangeObserver.UnregisterHandler((nullObj) => nullObj.Visible);
            }
            _DateRangeObserver = null;
            Values = null;
            DateRange = null;
        }
        #endregion Cleanup
    }
}
