/*
 * Keeps a calculated view as parallel lists of source datasets and channel indices, with the
 * calculated values, times and non-normal statuses written by subclasses through AddPoint. Adding
 * or removing a source channel updates precision and resolution, recalculates every point and
 * raises a Datasets change. New readings arrive through set_DataPointAdded, which lets the
 * subclass add points and announces only the new ones. The unit comes from the first source
 * channel added; reading back restores the sources and their handlers in the constructor, then the
 * base unit once deserialisation is done.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.Utility;
using static VelleNix.Device;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// A view whose values are calculated from channels of one or more datasets.
    /// </summary>
    [Serializable]
    public abstract class ViewStateMathChannel : ViewStateBase
    {
        /// <summary>
        /// _Datasets and channelIndices are parallel: slot i pairs a dataset with the index of its
        /// channel, and an emptied slot holds null and -1.
        /// </summary>
        protected readonly List<Dataset> _Datasets = new List<Dataset>();
        protected readonly List<int> channelIndices = new List<int>();
        /// <summary>
        /// Runs parallel to _values, since AddPoint writes both at the same index, so entry i is
        /// the time of calculated point i.
        /// </summary>
        protected readonly List<DateTime> times = new List<DateTime>();

        /// <summary>
        /// The status of each calculated point that is not normal, by point index.
        /// </summary>
        protected readonly Dictionary<int, ReadingStatus> status = new Dictionary<int, ReadingStatus>();

        /// <summary>
        /// Not stored, so it is null after reading back and the getter builds it again from status.
        /// </summary>
        [NonSerialized]
        private IList<ReadingStatus> _statusList;

        [NonSerialized]
        private IList<AlarmTypes> _alarmList;

        /// <summary>
        /// Title reads the abstract Description while the base constructor runs, before a
        /// subclass's constructor body, so Description must not depend on state that constructor
        /// sets.
        /// </summary>
        protected ViewStateMathChannel()
        {
            _values = new ObservableCollection<DBox>();
            Title = Description;
        }

        protected ViewStateMathChannel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // One entry per slot, in the order GetObjectData wrote them; a key of 0 marks an empty
            // slot.
            var keys = (long[])info.GetValue("Datasets", typeof(long[]));
            var indices = (int[])info.GetValue("ChannelIndices", typeof(int[]));
            // The destination resolves stored keys back to datasets and must be present whenever
            // any key is non-zero.
            var destination = context.Context as ISerializerDestination;
            for (int i = 0; i < keys.Length; i++)
            {
                Dataset set = keys[i] == 0 ? null : destination.FetchDataset(keys[i]);
                // Only a slot with a dataset gets the handler, so later readings of that dataset
                // reach set_DataPointAdded.
                if (set != null)
                    set.DataPointsAdded += set_DataPointAdded;
                _Datasets.Add(set);
                channelIndices.Add(indices[i]);
            }
            UpdatePrecisionResolution();
            Modified = false;
        }

        [OnDeserialized]
        private void RestoreBaseUnit(StreamingContext context)
        {
            // With slots [null, A], slot is 1 and the base unit comes from A's channel; the
            // current Unit is passed as the view unit, so the stored choice stays.
            int slot = _Datasets.FindIndex(a => a != null);
            if (slot >= 0) // the base unit is not stored; it follows from the channels, as when they were added
                UpdateUnit(_Datasets[slot].Device.Channels[channelIndices[slot]].SensorUnit, Unit);
            Modified = false;
        }

        /// <summary>
        /// A short description of what the channel calculates.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// How many channels the calculation takes at most.
        /// </summary>
        public abstract int MaxAllowedChannels { get; }

        /// <summary>
        /// The datasets the channel calculates from; a slot is null when it has no dataset.
        /// </summary>
        public IList<Dataset> Datasets
        {
            // Callers get a read-only wrapper; slots change only through AddDataset and
            // RemoveDataset.
            get { return _Datasets.AsReadOnly(); }
        }

        public override IList<DateTime> Time
        {
            get { return times; }
        }

        public override IList<ReadingStatus> Status
        {
            // Built once over the status dictionary, with times.Count passed as a lambda rather
            // than a number, so the count is taken afresh each time the helper asks.
            get { return _statusList ?? (_statusList = new IteratorHelper<ReadingStatus>(status, () => times.Count)); }
        }

        public override IList<AlarmTypes> Alarms
        {
            // The helper wraps a new empty dictionary that nothing else holds, so a math channel
            // has no alarms.
            get { return _alarmList ?? (_alarmList = new IteratorHelper<AlarmTypes>(new Dictionary<int, AlarmTypes>(), () => times.Count)); }
        }

        public override string ChannelHeaderText
        {
            get { return LORRIRIA.Properties.Resources.ChannelHeaderMath; } // one header for every math channel, as a CSV channel has its own
        }

        protected abstract int GetSetLength();

        /// <summary>
        /// Called with the dataset that raised the event; the subclass writes through AddPoint, and
        /// the caller finds the new points by comparing the value count before and after.
        /// </summary>
        protected abstract void OnDataPointAdded(Dataset sender, DataPointsAddedEventArgs e);

        /// <summary>
        /// Called by Recalculate once _values exists; the subclass rebuilds every point through
        /// AddPoint.
        /// </summary>
        protected abstract void ClearAndRecalculate();

        public bool HasDataset(Dataset dataset, int channelIndex)
        {
            return IndexOf(dataset, channelIndex) >= 0;
        }

        /// <summary>
        /// Adds a dataset channel to the calculation, in the first free slot.
        /// </summary>
        public void AddDataset(Dataset dataset, int channelIndex)
        {
            // An emptied slot is reused before one is appended. Example: with MaxAllowedChannels 2
            // and slots [A, null] the channel goes to slot 1; with [A, B] it throws.
            int slot = _Datasets.IndexOf(null);
            // The limit only matters when no slot is free; CanAddChannel is checked either way.
            if ((slot < 0 && _Datasets.Count >= MaxAllowedChannels) || !CanAddChannel(dataset, channelIndex))
                throw new MathChannelException(Properties.ExceptionsRes.CannotAddChannel);

            if (slot < 0)
            {
                _Datasets.Add(dataset);
                channelIndices.Add(channelIndex);
            }
            else
            {
                _Datasets[slot] = dataset;
                channelIndices[slot] = channelIndex;
            }
            dataset.DataPointsAdded += set_DataPointAdded;

            // Only the first channel sets the base and view units; later ones must share its unit
            // type through CanAddChannel and leave the view unit as it is.
            if (_Datasets.Count(a => a != null) == 1)
            {
                var channel = dataset.Device.Channels[channelIndex];
                UpdateUnit(channel.SensorUnit, channel.DisplayUnit);
            }
            OnDatasetsChanged();
        }

        /// <summary>
        /// Takes a dataset channel out of the calculation. The channels of an average, sum or difference close up;
        /// other kinds keep their channels in fixed slots, and the slot stays empty.
        /// </summary>
        public void RemoveDataset(Dataset dataset, int channelIndex)
        {
            int slot = IndexOf(dataset, channelIndex);
            if (slot < 0)
                return;
            dataset.DataPointsAdded -= set_DataPointAdded;
            // Closing up keeps the remaining channels contiguous; a fixed slot is emptied to null
            // and -1 so the others keep their positions and AddDataset can refill it.
            if (this is DSViewStateMultiMathChannel && !(this is HumidityRatioMathChannel))
            {
                _Datasets.RemoveAt(slot);
                channelIndices.RemoveAt(slot);
            }
            else
            {
                _Datasets[slot] = null;
                channelIndices[slot] = -1;
            }
            OnDatasetsChanged();
        }

        /// <summary>
        /// A new default channel of the same kind.
        /// </summary>
        public ViewStateMathChannel Clone()
        {
            // Only the type is copied, so the new channel has no datasets; the type needs a public
            // parameterless constructor for Activator.CreateInstance.
            return (ViewStateMathChannel)Activator.CreateInstance(GetType());
        }

        /// <summary>
        /// Calculates all the points again.
        /// </summary>
        public void Recalculate()
        {
            // AddPoint writes into _values, so it must exist before the subclass recalculates.
            if (_values == null)
                _values = new ObservableCollection<DBox>();
            ClearAndRecalculate();
            _roValues = null;
            UpdateRange();
            OnViewPointsChanged();
        }

        /// <summary>
        /// Sets or replaces the calculated point at <paramref name="index"/>.
        /// </summary>
        protected void AddPoint(double value, ReadingStatus pointStatus, DateTime time, int index)
        {
            // An index below the count overwrites that point in place; any other index appends, so
            // callers write indices in order from 0. Example: with 3 points, index 1 replaces and
            // index 3 appends.
            if (index < _values.Count)
            {
                _values[index].Value = value;
                times[index] = time;
            }
            else
            {
                _values.Add(new DBox(value));
                times.Add(time);
            }
            // Only non-normal statuses are stored; writing a normal one clears any left at that
            // index from an earlier pass.
            if (pointStatus == ReadingStatus.Normal)
                status.Remove(index);
            else
                status[index] = pointStatus;
        }

        protected virtual bool CanAddChannel(Dataset d, int channel)
        {
            // Takes the channel of the first non-empty slot; a new channel passes when there is
            // none or its sensor unit has the same type.
            var first = _Datasets.Select((set, i) => set == null ? null : set.Device.Channels[channelIndices[i]]).FirstOrDefault(a => a != null);
            return first == null || first.SensorUnit.Type == d.Device.Channels[channel].SensorUnit.Type;
        }

        /// <summary>
        /// Sets the base and view units from the channels; returns whether they changed.
        /// </summary>
        protected virtual bool UpdateUnit(Unit baseUnit, Unit viewUnit)
        {
            // Computed before assigning, so it tells whether either unit differed.
            bool changed = ViewBaseUnit != baseUnit || Unit != viewUnit;
            ViewBaseUnit = baseUnit;
            Unit = viewUnit;
            return changed;
        }

        protected virtual void UpdatePrecisionResolution()
        {
            // Uses the first non-empty slot, the one the unit comes from; with no channels it
            // falls back to 2 decimal places and a resolution of 0.01.
            int slot = _Datasets.FindIndex(a => a != null);
            if (slot < 0)
            {
                Precision = 2;
                Resolution = 0.01;
                return;
            }
            var set = _Datasets[slot];
            var channel = set.Device.Channels[channelIndices[slot]];
            var result = GetPrecisionResolution(channel.SensorUnit, channel, Unit, set.Device.ReadingRate.Seconds);
            Precision = result.Precision;
            Resolution = result.Resolution;
        }

        protected void set_DataPointAdded(object sender, DataPointsAddedEventArgs e)
        {
            // The count before the subclass runs marks where new points start, so points only
            // replaced in place are not announced. Example: 10 values before and 12 after gives
            // points 10 and 11 to UpdateRange and the change notice.
            int before = Values.Count;
            OnDataPointAdded(sender as Dataset, e);
            _roValues = null;
            if (_values.Count > before)
            {
                var added = _values.Skip(before).ToList();
                foreach (var point in added)
                    UpdateRange(point);
                OnViewPointsChanged(added);
            }
            // Set even when no point was added, since a source dataset changed.
            Modified = true;
        }

        protected override void PrepareValues()
        {
            _values = new ObservableCollection<DBox>();
            Recalculate();
        }

        protected override bool ValidateUnit(Unit newUnit)
        {
            // With no base unit any unit is accepted; otherwise only units the base unit can
            // convert to.
            return ViewBaseUnit == None.Instance || ViewBaseUnit.CanConvert(newUnit);
        }

        protected override void OnUnitChanged()
        {
            // Precision depends on the view unit, so it is updated before the values are
            // recalculated.
            UpdatePrecisionResolution();
            Recalculate();
        }

        protected override void GetAnnotations()
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            var destination = context.Context as ISerializerDestination;
            // Each slot becomes a key from the destination, 0 when empty, with indices in the same
            // order so the constructor reads them back in pairs.
            info.AddValue("Datasets", _Datasets.Select(a => a == null ? 0 : destination.StoreObject(a)).ToArray());
            info.AddValue("ChannelIndices", channelIndices.ToArray());
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Unsubscribes from every source dataset so none calls back into a disposed channel.
        /// </summary>
        public override void OnDispose()
        {
            foreach (var set in _Datasets.Where(a => a != null))
                set.DataPointsAdded -= set_DataPointAdded;
        }

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// Matches both dataset and channel index, since one dataset can feed several slots through
        /// different channels.
        /// </summary>
        private int IndexOf(Dataset dataset, int channelIndex)
        {
            for (int i = 0; i < _Datasets.Count; i++)
                if (_Datasets[i] == dataset && channelIndices[i] == channelIndex)
                    return i;
            return -1;
        }

        private void OnDatasetsChanged()
        {
            // Precision is set from the new first slot before recalculating, and listeners hear of
            // the Datasets change only after the points are rebuilt.
            UpdatePrecisionResolution();
            Recalculate();
            OnPropertyChanged("Datasets");
            Modified = true;
        }
    }

    /// <summary>
    /// Thrown when a channel cannot take part in a math channel's calculation.
    /// </summary>
    [Serializable]
    public class MathChannelException : Exception
    {
        public MathChannelException(string message)
            : base(message)
        {
        }
    }
}
