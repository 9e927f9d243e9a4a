/*
 * Provides the base for math channels computed from one source channel of one dataset, and a
 * read-only list view over that channel's reading statuses. Subclasses implement
 * DoCalculation(startIndex): the base clears values, times and status and calls it with 0 for a
 * full recompute, and calls it with the current value count when data points arrive, so a subclass
 * only appends from that index on. Dataset and ChannelIndex take the first entry of the inherited
 * dataset and channel-index lists.
 */
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;
using System;
using System.Windows;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class SingleMathChannel : ViewStateMathChannel
    {
        protected SingleMathChannel()
        {
        }

        protected SingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// When startIndex is nonzero, the values before it are already stored and must be kept.
        /// </summary>
        protected abstract void DoCalculation(int startIndex);

        public override int MaxAllowedChannels { get { return 1; } }

        /// <summary>
        /// Gets the properly parented dataset to this view state.
        /// </summary>
        /// <returns>The dataset that is parented to this view state.</returns>
        public Dataset Dataset { get { return this._Datasets.FirstOrDefault(); } }
        /// <summary>
        /// Yields 0 when no channel index is held, which looks the same as channel 0.
        /// </summary>
        public int ChannelIndex { get { return this.channelIndices.FirstOrDefault(); } }

        protected override int GetSetLength()
        {
            Dataset child = this.Dataset;

            return child == null ? 0 : child.Readings.Count;
        }

        protected override void OnDataPointAdded(Dataset sender, DataPointsAddedEventArgs e)
        {
            // Resumes after the last computed value instead of recomputing the whole set.
            this.DoCalculation(this._values.Count);
        }

        protected override void ClearAndRecalculate()
        {
            // The three series are cleared together so they stay aligned for the recompute from 0.
            this._values.Clear();
            this.times.Clear();
            this.status.Clear();

            this.DoCalculation(0);
        }
    }

    /// <summary>
    /// Reads one channel's statuses from the parent dataset on every access instead of holding a
    /// copy, so it reflects readings added later.
    /// </summary>
    public class StatusIterator : IList<ReadingStatus>
    {
        private Dataset _parent;
        private int _channel;
        public StatusIterator(Dataset parent, int channel)
        {
            this._parent = parent;
            this._channel = channel;
        }

        public int IndexOf(ReadingStatus item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, ReadingStatus item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public ReadingStatus this[int index]
        {
            get { return this._parent.Readings[index].ChannelValues[this._channel].Status; }
            set { throw new NotImplementedException(); }
        }

        public void Add(ReadingStatus item)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(ReadingStatus item)
        {
            return this._parent.Readings.Select(val => val.ChannelValues[this._channel].Status).Contains(item);
        }

        public void CopyTo(ReadingStatus[] array, int arrayIndex)
        {
            // Copies only as many items as fit after arrayIndex, so a short destination array gets
            // a truncated copy.
            for(int index = 0; index < Math.Min(this.Count, array.Length - arrayIndex); index++)
            {
                array[index + arrayIndex] = this[index];
            }
        }

        public int Count
        {
            get { return this._parent.Readings.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(ReadingStatus item)
        {
            throw new NotImplementedException();
        }

        public IEnumerator<ReadingStatus> GetEnumerator()
        {
            for (int iter = 0; iter < this.Count; iter++)
            {
                yield return this[iter];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
