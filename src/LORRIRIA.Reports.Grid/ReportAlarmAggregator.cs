using System;
using System.Collections.Generic;
using System.Linq;
using MTCommon;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// One reading of a view.
    /// </summary>
    public struct ViewStateAlarmLocation
    {
        public ViewStateAlarmLocation(ViewStateBase view, int index)
        {
            View = view;
            Index = index;
        }

        public ViewStateBase View { get; private set; }
        public int Index { get; private set; }

        public AlarmTypes Alarm
        {
            get { return Index >= 0 && Index < View.Alarms.Count ? View.Alarms[Index] : AlarmTypes.None; }
        }
    }

    /// <summary>
    /// The alarms met at one time by the visible channels of a grid row.
    /// </summary>
    public class ReportAlarmAggregator : NotifyPropertyChangedBase, IComparable
    {
        private readonly ViewStateAlarmLocation[] _locations;
        private AlarmTypes _alarms;

        public ReportAlarmAggregator(IEnumerable<ViewStateAlarmLocation> locations, DateTime time)
        {
            _locations = locations.ToArray();
            Time = time;
            ReAggregate();
        }

        public DateTime Time { get; private set; }

        public AlarmTypes Alarms
        {
            get { return _alarms; }
        }

        /// <summary>
        /// Takes the alarms of the visible channels again.
        /// </summary>
        public void ReAggregate()
        {
            var alarms = _locations.Where(a => a.View != null && a.View.Visible).Aggregate(AlarmTypes.None, (all, a) => all | a.Alarm);
            if (alarms == _alarms)
                return;
            _alarms = alarms;
            ForcePropChanged();
        }

        /// <summary>
        /// Tells the grid to show the alarms again (e.g. in another language).
        /// </summary>
        public void ForcePropChanged()
        {
            OnPropertyChanged("Alarms");
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Orders rows by the alarms they show, for the grid's Alarms column.
        /// </summary>
        public int CompareTo(object obj)
        {
            return string.Compare(ToString(), obj == null ? null : obj.ToString(), StringComparison.CurrentCulture);
        }

        public override string ToString()
        {
            var names = new List<string>();
            if ((_alarms & AlarmTypes.High) != 0)
                names.Add(Resources.High);
            if ((_alarms & AlarmTypes.Low) != 0)
                names.Add(Resources.Low);
            return string.Join(", ", names);
        }
    }
}
