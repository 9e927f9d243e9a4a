/*
 * Lets the user pick a text file and loads it as a channel of readings. Each line gives a value
 * and a timestamp, and the two are held as parallel lists. Status is served lazily from an empty
 * status map sized to the value count, the alarm list stays empty, and any unit is accepted.
 */
using static VelleNix.Device;
using VelleNix.Units;
using Microsoft.Win32;
using LORRIRIA;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Drarivia
{
    internal sealed class CsvViewState : ViewStateBase
    {
        private List<DateTime> times = new List<DateTime>();
        private IteratorHelper<ReadingStatus> statusIterator;
        private Dictionary<int, ReadingStatus> statuses = new Dictionary<int, ReadingStatus>();
        private IList<AlarmTypes> alarms = (IList<AlarmTypes>)new List<AlarmTypes>();

        public CsvViewState()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // If the dialog is cancelled, nothing is loaded: times stays empty and the values stay
            // as the base class holds them.
            if (openFileDialog.ShowDialog().GetValueOrDefault())
            {
                string[] lines = File.ReadAllLines(openFileDialog.FileName);
                string[] strArray;
                List<DateTime> list1 = new List<DateTime>();
                List<DBox> list2 = new List<DBox>();
                foreach (string str in lines)
                {
                    // Each line must hold the value in the first comma field and the timestamp in
                    // the second, both parsed with the current culture. A line with fewer fields
                    // or unparsable text throws, and the constructor then ends before anything is
                    // assigned.
                    strArray = str.Split(',');
                    list1.Add(DateTime.Parse(strArray[1]));
                    list2.Add(new DBox(double.Parse(strArray[0])));
                }
                this._values = new ObservableCollection<DBox>((IEnumerable<DBox>)list2);
                this.times = list1;
            }
            this.ValueStringFormat = ch.A(-1120432211);
        }

        public override IList<DateTime> Time
        {
            get
            {
                return this.times;
            }
        }

        public override IList<ReadingStatus> Status
        {
            get
            {
                if (this.statusIterator == null)
                    this.statusIterator = new IteratorHelper<ReadingStatus>((IDictionary<int, ReadingStatus>)this.statuses, new Func<int>(this.GetSetLength));
                return (IList<ReadingStatus>)this.statusIterator;
            }
        }

        public override IList<AlarmTypes> Alarms
        {
            get
            {
                return this.alarms;
            }
        }

        private int GetSetLength()
        {
            return this._values.Count;
        }

        protected override void PrepareValues()
        {
        }

        protected override void OnUnitChanged()
        {
        }

        public override string ChannelHeaderText
        {
            get
            {
                return LORRIRIA.Properties.Resources.ChannelHeaderCSV;
            }
        }

        protected override void GetAnnotations()
        {
        }

        protected override bool ValidateUnit(VelleNix.Units.Unit unit)
        {
            return true;
        }
    }
}
