/*
 * Represents one dataset view as a grid row that holds one StatisticsApplicator per statistic,
 * keyed by the statistic's UniqueName, and every applicator shares the row's view. An observer on
 * the view state keeps Visible in step with the view and raises Name whenever the unit, title or
 * channel header changes. Dispose removes those handlers, disposes the view and drops the
 * dictionary, so the row must not be used afterwards.
 */
namespace LORRIRIA.Reports.Statistics
{
    using System;
    using System.Collections.Generic;
    using VelleNix.Units;
    using MTCommon;
    using LORRIRIA.Helper_Classes;

    public class StatisticsGridRow : NotifyPropertyChangedBase, IDisposable
    {
        private PropertyObserver<DSViewStates.ViewStateBase> _viewObserver;

        private Dictionary<String, StatisticsApplicator> _parentStatistics;
        public Dictionary<String, StatisticsApplicator> Stats
        {
            get { return _parentStatistics; }
        }

        private ClippedDatasetVM _view;
        public ClippedDatasetVM View
        {
            get { return _view; }
        }
       
        /// <summary>
        /// For example, channel header Ch1, title Probe and a unit labelled °C give "Ch1 - Probe
        /// (°C)".
        /// </summary>
        public string Name
        {
            get { return String.Format("{0} - {1} ({2})", View.ViewState.ChannelHeaderText, View.ViewState.Title, View.ViewState.Unit.Label); }
        }

        private bool _Visible;
        public bool Visible
        {
            get { return _Visible; }
            set
            {
                if (value == _Visible) return;
                _Visible = value;
                OnPropertyChanged("Visible");
            }
        }

        public StatisticsGridRow(IEnumerable<StatTypes.Statistic> items, ClippedDatasetVM view)
        {
            _parentStatistics = new Dictionary<String, StatisticsApplicator>();

            // Dictionary.Add throws ArgumentException if two statistics share a UniqueName, both
            // here and in AddStatistic.
            foreach (StatTypes.Statistic s in items)
                _parentStatistics.Add(s.UniqueName, new StatisticsApplicator(s, view));

            _view = view;

            _viewObserver = new PropertyObserver<DSViewStates.ViewStateBase>(_view.ViewState)
                .RegisterHandler(v => v.Visible, val => { Visible = val.Visible; })
                .RegisterHandler(v => v.Unit, val => OnPropertyChanged("Name"))
                .RegisterHandler(v => v.Title, val => OnPropertyChanged("Name"))
                .RegisterHandler(v => v.ChannelHeaderText, val => OnPropertyChanged("Name"));

            //Make sure to set it once first, so the Name Binding is proper
            Visible = view.ViewState.Visible;
        }

        public void AddStatistic(StatTypes.Statistic s)
        {
            _parentStatistics.Add(s.UniqueName, new StatisticsApplicator(s, View));
        }

        /// <summary>
        /// After this, Stats returns null and AddStatistic would throw, because the dictionary is
        /// gone.
        /// </summary>
        public void Dispose()
        {
            if (_viewObserver != null)
            {
                _viewObserver.UnregisterHandler(v => v.Visible);
                _viewObserver.UnregisterHandler(v => v.Unit);
                _viewObserver.UnregisterHandler(v => v.Title);
                _viewObserver.UnregisterHandler(v => v.ChannelHeaderText);
                _viewObserver = null;
            }

            if (_view != null)
                _view.Dispose();

            _parentStatistics = null;
        }
    }
}
