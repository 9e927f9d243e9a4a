/*
 * Ties one statistic to one clipped dataset so a grid cell can bind to its output. The constructor
 * hooks four change sources: the statistic's CalculationChanged event, the dataset's
 * ValuesUpdateEvent, the view state's Unit and the statistic's Name. Each one raises notifications
 * for Value and Result, so bound cells read those getters again. Neither getter caches; both call
 * GetResult on each read.
 */
namespace LORRIRIA.Reports.Statistics
{
    using System;
    using System.Linq;
    using VelleNix.Units;
    using MTCommon;
    using LORRIRIA.Helper_Classes;


    public class StatisticsApplicator : NotifyPropertyChangedBase
    {
        /// <summary>
        /// These names are passed to OnPropertyChanged, so they must match the Result and Value
        /// properties or bindings will not refresh.
        /// </summary>
        private const string RESULT = "Result";
        private const string VALUE = "Value";

        private StatTypes.Statistic _CurrentStatistic;
        public StatTypes.Statistic CurrentStatistic
        {
            get { return _CurrentStatistic; }
            set
            {
                if (value == _CurrentStatistic) return;
                _CurrentStatistic = value;
                OnPropertyChanged("CurrentStatistic");
            }
        }

        private ClippedDatasetVM _DatasetVM;
        public ClippedDatasetVM DatasetVM
        {
            get { return _DatasetVM; }
            set
            {
                if (value == _DatasetVM) return;
                _DatasetVM = value;
                OnPropertyChanged("DatasetVM");
            }
        }

        /// <summary>
        /// The statistic goes straight into the field, so no CurrentStatistic notification fires,
        /// while DatasetVM goes through its setter. Both arguments must be non-null, since their
        /// events are subscribed at once.
        /// </summary>
        public StatisticsApplicator(StatTypes.Statistic s, ClippedDatasetVM cdvm)
        {
            _CurrentStatistic = s;
            _CurrentStatistic.CalculationChanged += _CurrentStatistic_CalculationChanged;
            DatasetVM = cdvm;
            cdvm.ValuesUpdateEvent += cdvm_ValuesUpdateEvent;
    
            // When the view's unit changes, a single-unit statistic takes the view's Unit only if
            // the view's base unit is among its own unit's conversions. Any other statistic keeps
            // its unit, and Value and Result are refreshed in every case.
            _viewObserver = new PropertyObserver<DSViewStates.ViewStateBase>(cdvm.ViewState);
            _viewObserver.RegisterHandler(v => v.Unit,
                v => {

                    StatTypes.SingleUnitDoubleStatistic sn = _CurrentStatistic as StatTypes.SingleUnitDoubleStatistic;
                    if (sn != null)
                    {
                        if (sn.Unit.AllConversionsEU().Contains(v.ViewBaseUnit))

                        { sn.Unit = v.Unit; }
                    }
                    OnPropertyChanged(VALUE);
                    OnPropertyChanged(RESULT);
                });

            _statisticObserver = new PropertyObserver<StatTypes.Statistic>(_CurrentStatistic);
            _statisticObserver.RegisterHandler(s => s.Name,
                 s =>
                 {
                     OnPropertyChanged(VALUE);
                     OnPropertyChanged(RESULT);
                     OnPropertyChanged("Header");
                 });
        }

        private void _CurrentStatistic_CalculationChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(VALUE);
            OnPropertyChanged(RESULT);
        }

        private PropertyObserver<DSViewStates.ViewStateBase> _viewObserver;
        private PropertyObserver<StatTypes.Statistic> _statisticObserver;

        private void cdvm_ValuesUpdateEvent(object sender, EventArgs e)
        {
            OnPropertyChanged(VALUE);
            OnPropertyChanged(RESULT);
        }

        /// <summary>
        /// This is the display form: a DateTime result becomes a string in the app-wide date
        /// format, and any other result is returned unchanged.
        /// </summary>
        public object Result
        {
            get 
            {
                object o = _CurrentStatistic.GetResult(DatasetVM, true);
                if(o is DateTime)
                    return((DateTime)o).ToString(Helpers.GetDateTimeFormat());

                return o; 
            }
        }

        /// <summary>
        /// This is the sortable form: the unformatted result (GetResult with false) is made into
        /// text first and then, for most statistic kinds, parsed back into a double.
        /// </summary>
        public object Value
        {
            get
            {
                double d = 0.0;
                string val = _CurrentStatistic.GetResult(DatasetVM, false).ToString();

                // These statistic kinds are returned as their text with no parse attempt.
                if (_CurrentStatistic is StatTypes.MKTStatistic ||
                    _CurrentStatistic is StatTypes.TimeAboveThreshold ||
                    _CurrentStatistic is StatTypes.TimeBelowThreshold ||
                    _CurrentStatistic is StatTypes.F0Statistic ||
                    _CurrentStatistic is StatTypes.PasteurizationStatistic ||
                    _CurrentStatistic is StatTypes.StartTimeStatistic ||
                    _CurrentStatistic is StatTypes.EndTimeStatistic)
                {
                    return val;
                }
                else
                {
                    // Parsing follows the current culture, so "12.5" becomes 12.5 and "n/a"
                    // becomes NaN. Any other text that does not parse is returned as the string
                    // itself.
                    if (Double.TryParse(val, out d))
                        return d;

                    if (val == "n/a")
                        return Double.NaN;

                    return val;
                }
            }
        }
    }
}
