/*
 * Presents one channel of a dataset's readings as a read-only list of alarm flags, with one
 * element per reading. Each element is computed on demand from that reading's met alarm thresholds
 * for the chosen channel, so the list always reflects the dataset's current readings. Enumeration
 * and CopyTo go through the indexer. Every mutating or searching member throws
 * NotSupportedException.
 */
using System.Collections.Generic;
using System.Linq;

using LORRIRIA.Reports.Alarms;

using static VelleNix.Device;


namespace LORRIRIA.Reports.DSViewStates
{
    public class AlarmList : IList<AlarmTypes>
    {
        #region Private Fields

        private VelleNix.Dataset _dataset;

        private int _channelIndex;

        #endregion

        public AlarmList(VelleNix.Dataset dataset, int channelIndex)
        {
            _dataset = dataset;
            _channelIndex = channelIndex;
        }

        #region IList<AlarmTypes> Interface Implementation

        /// <summary>
        /// Equals the number of readings in the whole dataset, so indexes run from 0 to Count - 1
        /// in reading order.
        /// </summary>
        public int Count
        {
            get { return _dataset.Readings.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public AlarmTypes this[int index]
        {
            get
            {
                // Maps each met threshold to High, Low or None, and the mapped values are combined
                // with bitwise OR. For example, a reading that met one High and one Low threshold
                // yields High | Low. A reading with no met thresholds yields None.
                var alarms = (from x in _dataset.Readings[index].ChannelValues[_channelIndex].MetAlarmThresholds select x.Type == ReadingAlarmThresholdType.High ? AlarmTypes.High :
                              x.Type == ReadingAlarmThresholdType.Low ? AlarmTypes.Low : AlarmTypes.None);
                if (alarms.Any())
                {
                    return alarms.Aggregate((a, b) => a | b);
                }
                return AlarmTypes.None;
            }
            set { throw new System.NotSupportedException(); }
        }

        public int IndexOf(AlarmTypes item)
        {
            throw new System.NotSupportedException();
        }

        public void Insert(int index, AlarmTypes item)
        {
            throw new System.NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new System.NotSupportedException();
        }

        public void Add(AlarmTypes item)
        {
            throw new System.NotSupportedException();
        }

        public void Clear()
        {
            throw new System.NotSupportedException();
        }

        public bool Contains(AlarmTypes item)
        {
            throw new System.NotSupportedException();
        }

        public void CopyTo(AlarmTypes[] array, int arrayIndex)
        {
            // Writes Count elements starting at arrayIndex, and each one is recomputed through the
            // indexer.
            for (int i = 0; i < Count; i++)
                array[i + arrayIndex] = this[i];
        }

        public bool Remove(AlarmTypes item)
        {
            throw new System.NotSupportedException();
        }

        public IEnumerator<AlarmTypes> GetEnumerator()
        {
            for (int i = 0; i < Count; ++i)
                yield return this[i];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
