/*
 * Derives one math channel value per time point from several source channels, each taken from its
 * own dataset. The abstract DSViewStateMultiMathChannel merges the readings of all source datasets
 * in time order. At each distinct timestamp, every input gets a value, either the last reading at
 * or before that time or a linear interpolation between readings, depending on AveragingMode. The
 * per-input values are then handed to DoCalculation, which each subclass overrides with one
 * formula: magnitude, average, range, standard deviation, max, min or subtraction.
 * ClearAndRecalculate rebuilds the whole series, and OnDataPointAdded appends only points newer
 * than the last computed time.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using VelleNix.Units;

using MTCommon.Extensions;



namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public class DSViewStateMathAbs : DSViewStateMultiMathChannel
    {
        public DSViewStateMathAbs()
        {
        }

        protected DSViewStateMathAbs(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #region Protected Methods

        public override string Description
        {
            get { return Properties.MathChannelRes.AbsoluteValueChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            // Square root of the sum of squares. For example, inputs 3 and 4 give sqrt(9 + 16) =
            // 5. A NaN input from a null dataset makes the result NaN, so no point is added.
            return Math.Sqrt(values.Sum(x => Math.Pow(x, 2)));
        }

        #endregion
    }

    [Serializable]
    public class DSViewStateMathAverage : DSViewStateMultiMathChannel
    {
        public DSViewStateMathAverage()
        {
        }

        protected DSViewStateMathAverage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override string Description
        {
            get { return Properties.MathChannelRes.AverageChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            // Arithmetic mean of all inputs. A NaN input propagates, and that time point is then
            // skipped.
            return values.Average();
        }
    }

    [Serializable]
    public class DSViewStateMathDelta : DSViewStateMultiMathChannel
    {
        public DSViewStateMathDelta()
        {
        }

        protected DSViewStateMathDelta(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override string Description
        {
            get { return Properties.MathChannelRes.DeltaChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            // Spread between the largest and smallest input. For example, inputs 2, 7 and 5 give 7
            // - 2 = 5.
            return (values.Max() - values.Min());
        }
    }

    [Serializable]
    public class DSViewStateMathStandardDeviation : DSViewStateMultiMathChannel
    {
        public DSViewStateMathStandardDeviation()
        {
        }

        protected DSViewStateMathStandardDeviation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override string Description
        {
            get { return Properties.MathChannelRes.StandardDeviationChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            return values.StandardDeviation();
        }
    }

    [Serializable]
    public class DSViewStateMaxChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateMaxChannel()
        {
        }

        protected DSViewStateMaxChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override string Description
        {
            get { return Properties.MathChannelRes.MaxChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            return values.Max();
        }
    }

    [Serializable]
    public class DSViewStateMinChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateMinChannel()
        {
        }

        protected DSViewStateMinChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }


        public override string Description
        {
            get { return Properties.MathChannelRes.MinChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            return values.Min();
        }
    }

    /// <summary>
    /// Shared merge-and-calculate engine for the multi-input math channels. Subclasses supply only
    /// DoCalculation and Description.
    /// </summary>
    [Serializable]
    public abstract class DSViewStateMultiMathChannel : ViewStateMathChannel
    {
        protected DSViewStateMultiMathChannel()
        {
        }

        protected DSViewStateMultiMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Reads AveragingMode back under the same key that GetObjectData writes.
            _AveragingMode = (AveragingMode)info.GetValue(nameof(AveragingMode), typeof(AveragingMode));
        }

        protected abstract double DoCalculation(IList<double> values);

        #region Public Properties
        private AveragingMode _AveragingMode;
        public AveragingMode AveragingMode
        {
            get { return _AveragingMode; }
            // Setting the current value does nothing. Any other value raises the change
            // notifications and marks the state as modified.
            set
            {
                if (value == _AveragingMode)
                    return;
                _AveragingMode = value;
                OnPropertyChanged(nameof(AveragingMode));
                OnUnitChanged();
                Modified = true;
            }

        }

        /// <summary>
        /// Sets no practical limit on the number of source channels. DSViewStateSubChannel
        /// overrides this to 2.
        /// </summary>
        public override int MaxAllowedChannels
        {
            get { return Int32.MaxValue; }
        }

        #endregion

        #region Protected Methods

        protected override void OnDataPointAdded(VelleNix.Dataset sender, VelleNix.DataPointsAddedEventArgs e)
        {
            if (times.Count == 0) // no points yet: worked out as a channel added now would be
            {
                ClearAndRecalculate();
                return;
            }
            // One counter per dataset, advanced past every reading already covered by the series.
            // lastUtcMin is one tick after the last computed time, so a reading at exactly that
            // time counts as covered.
            var lastPoints = new int[Datasets.Count];
            var lastUtcMin = times.Last().AddTicks(1).ToUniversalTime();

            for (var i = 0; i < lastPoints.Length; i++)
            {
                if (Datasets[i] == null)
                    continue;

                while (lastPoints[i] < Datasets[i].Readings.Count)
                {
                    if (Datasets[i].Readings[lastPoints[i]].TimeStamp.ToUniversalTime() >= lastUtcMin)
                        break;

                    lastPoints[i]++;
                }
            }

            // Appends from output index times.Count, which continues the existing series rather
            // than rebuilding it.
            CalculatePoints(lastPoints, times.Count, GetSetLength());
        }

        /// <summary>
        /// With a single dataset, the length is its reading count. With several datasets, it counts
        /// the distinct UTC timestamps of all inputs that fall inside the window where all inputs
        /// overlap. For example, A at 0, 10, 20, 30 s and B at 5, 15, 25 s overlap from 5 to 25 s,
        /// which gives 5, 10, 15, 20 and 25, so the length is 5.
        /// </summary>
        protected override int GetSetLength()
        {
            if (Datasets.Count == 0)
                return 0;
            else if (Datasets.Count == 1)
                return Datasets[0]?.Readings.Count ?? 0;

            // When there are several inputs, any non-null dataset with fewer than two readings
            // makes the length 0.
            if (Datasets.Any(a => a != null && a.Readings.Count < 2))
                return 0;

            var validDataSets = _Datasets.Where(a => a != null);
            if (!validDataSets.Any())
                return 0;
            var minDTMUtc = validDataSets.Max(a => a.Readings[0].TimeStamp.ToUniversalTime());
            var maxDTMUtc = validDataSets.Min(a => a.Readings.Last().TimeStamp.ToUniversalTime());
            int setLength = validDataSets.SelectMany(a => a.Time.Select(e => e.ToUniversalTime())).Where(b => b >= minDTMUtc && b <= maxDTMUtc).Distinct().Count();

            return setLength;
        }

        /// <summary>
        /// Unit that input index is converted to before calculation. The base class uses the
        /// channel's own Unit for every input, and subclasses may override it per input.
        /// </summary>
        protected virtual Unit GetUnit(int index)
        {
            return Unit;
        }

        /// <summary>
        /// Fills one value and status per input for time currentDT. An exact timestamp match uses
        /// that reading and advances the input's counter. Otherwise the value is interpolated
        /// between the previous reading and the pending one, and the counter stays put. When the
        /// counter is 0 and the times don't match, that input's entries are left unchanged.
        /// </summary>
        private void GetLinearValue(double[] calcValues, VelleNix.Device.ReadingStatus[] readingStatuses, int[] counters, DateTime currentDT)
        {
            var currentDTMUtc = currentDT.ToUniversalTime();

            for (int i = 0; i < counters.Length; i++)
            {
                var ds = Datasets[i];
                if (ds == null)
                {
                    calcValues[i] = Double.NaN;
                    continue;
                }

                int channelIndex = channelIndices[i];
                var channel = ds.Device.Channels[channelIndex];
                int index = counters[i];

                Unit unit = GetUnit(i);
                double precisionResolution = GetPrecisionResolution(channel.SensorUnit, channel, unit, ds.Device.ReadingRate.Seconds).AsDouble();

                if (ds.Time[index].ToUniversalTime() == currentDTMUtc ) // exact time match
                {
                    // exact
                    calcValues[i] = DatasetConversionHelper.ConvertSingleReading(index, ds, channelIndex, unit, precisionResolution);
                    readingStatuses[i] = ds.Readings[index].ChannelValues[channelIndex].Status;
                    counters[i]++;
                }
                else if (index > 0) // need to do interpolation
                {
                    int index1 = index - 1;
                    int index2 = index;

                    var value0 = ds.Readings[index1];
                    var value1 = ds.Readings[index2];

                    var dtm0 = value0.TimeStamp.ToUniversalTime();
                    var dtm1 = value1.TimeStamp.ToUniversalTime();

                    double containingInterval = (currentDTMUtc - dtm0).TotalSeconds / (dtm1 - dtm0).TotalSeconds;

                    var status0 = value0.ChannelValues[channelIndex].Status;
                    var status1 = value1.ChannelValues[channelIndex].Status;

                    var val0 = DatasetConversionHelper.ConvertSingleReading(index1, ds, channelIndex, unit, precisionResolution);
                    var val1 = DatasetConversionHelper.ConvertSingleReading(index2, ds, channelIndex, unit, precisionResolution);

                    calcValues[i] = val0 + (val1 - val0) * containingInterval;
                    // An interpolated value is invalid only if both neighbouring readings are
                    // invalid.
                    readingStatuses[i] = DetermineReadingStatus(status0, status1);
                }
            }
        }

        /// <summary>
        /// Same walk as GetLinearValue, except that when the times don't match it holds the
        /// previous reading's value and status instead of interpolating.
        /// </summary>
        private void GetValueLast(double[] calcValues, VelleNix.Device.ReadingStatus[] readingStatuses, int[] counters, DateTime currentDT)
        {
            var currentDTMUtc = currentDT.ToUniversalTime();

            for (int i = 0; i < counters.Length; i++)
            {
                var ds = Datasets[i];
                if (ds == null)
                {
                    calcValues[i] = Double.NaN;
                    continue;
                }

                int channelIndex = channelIndices[i];
                var channel = ds.Device.Channels[channelIndex];
                int index = counters[i];

                Unit unit = GetUnit(i);
                double precisionResolution = GetPrecisionResolution(channel.SensorUnit, channel, unit, ds.Device.ReadingRate.Seconds).AsDouble();

                if (ds.Time[index].ToUniversalTime() == currentDTMUtc)
                {
                    // exact
                    calcValues[i] = DatasetConversionHelper.ConvertSingleReading(index, ds, channelIndex, unit, precisionResolution);
                    readingStatuses[i] = ds.Readings[index].ChannelValues[channelIndex].Status;
                    counters[i]++;
                }
                else if (index > 0) // use the last known value
                {
                    calcValues[i] = DatasetConversionHelper.ConvertSingleReading(index - 1, ds, channelIndex, unit, precisionResolution);
                    readingStatuses[i] = ds.Readings[index - 1].ChannelValues[channelIndex].Status;
                }
            }
        }


        /// <summary>
        /// Any mix that contains at least one status other than IsInvalid yields Normal. An empty
        /// array yields IsInvalid.
        /// </summary>
        private VelleNix.Device.ReadingStatus DetermineReadingStatus(params VelleNix.Device.ReadingStatus[] statuses)
        {
            // if all of the channels are invalid, then mark math channel as invalid.
            if (statuses.All(a => a == VelleNix.Device.ReadingStatus.IsInvalid))
                return VelleNix.Device.ReadingStatus.IsInvalid;
            return VelleNix.Device.ReadingStatus.Normal;
        }

        /// <summary>
        /// Calculates from output index 0, which is used for a full rebuild.
        /// </summary>
        private void CalculatePoints(int setLength, int[] counters)
        {
            CalculatePoints(counters, 0, setLength);
        }

        /// <summary>
        /// Merge loop. Each pass takes the smallest pending timestamp across inputs, gets every
        /// input's value at that time, and adds one point. It then trims the results to setLength.
        /// </summary>
        private void CalculatePoints(int[] counters, int index, int setLength)
        {
            double[] tempValues = new double[Datasets.Count];
            VelleNix.Device.ReadingStatus[] tempStatus = new VelleNix.Device.ReadingStatus[Datasets.Count];
            DateTime tempDT;
            Double? lastValue = null;

            while (true)
            {
                tempDT = DateTime.MaxValue;

                for (int i = 0; i < counters.Length; i++)
                {
                    if (Datasets[i] != null)
                    {
                        // As soon as any non-null input has no pending reading, the loop ends. The
                        // series therefore stops where the shortest input runs out.
                        if (counters[i] >= Datasets[i].Readings.Count)
                        {
                            tempDT = DateTime.MaxValue;
                            break;
                        }

                        if (tempDT > Datasets[i].Time[counters[i]])
                            tempDT = Datasets[i].Time[counters[i]];
                    }
                }

                if (tempDT == DateTime.MaxValue)
                    break;

                // Only Previous and Interpolation fill values. The counters advance only through
                // the exact-match branches of these helpers.
                switch (AveragingMode)
                {
                    case AveragingMode.Previous:
                        GetValueLast(tempValues, tempStatus, counters, tempDT);
                        break;
                    case AveragingMode.Interpolation:
                        GetLinearValue(tempValues, tempStatus, counters, tempDT);
                        break;
                }

                // A NaN result adds no point and leaves index unchanged, but it is remembered in
                // lastValue.
                double val = DoCalculation(tempValues);
                if (!Double.IsNaN(val))
                {
                    // If the previous point was NaN, we may want to change the status
                    var status = (lastValue.HasValue && Double.IsNaN(lastValue.Value)) ? VelleNix.Device.ReadingStatus.IsInvalid : DetermineReadingStatus(tempStatus);
                    // The first point after a NaN result gets the status IsInvalid. Points are
                    // stored at consecutive indexes starting from the index passed in.
                    AddPoint(val, status, tempDT, index++);
                }
                lastValue = val;
            }

            // Drops the statuses, values and times at or beyond setLength, so that the stored
            // series never exceeds the overlap-based length.
            foreach (int key in status.Keys.Where(x => x >= setLength).ToArray())
                status.Remove(key);

            while (_values.Count > setLength)
            {
                _values.RemoveAt(_values.Count - 1);
                times.RemoveAt(times.Count - 1);
            }

        }

        /// <summary>
        /// With no datasets or an empty overlap, it clears the series. Otherwise it starts each
        /// input at its first reading not earlier than the latest first timestamp among inputs, so
        /// the output begins where every input has data.
        /// </summary>
        protected override void ClearAndRecalculate()
        {
            if (Datasets.Count == 0 || GetSetLength() == 0)
            {
                _values.Clear();
                times.Clear();
                status.Clear();
                return;
            }

            int[] counts = new int[Datasets.Count];
            DateTime lastTimeStamp = _Datasets.Where(a => a != null).Max(a => a.Readings[0].TimeStamp.ToUniversalTime());
            for (int i = 0; i < counts.Length; i++)
            {
                if (Datasets[i] == null)
                    continue;

                while(Datasets[i].Readings[counts[i]].TimeStamp.ToUniversalTime() < lastTimeStamp && counts[i] < Datasets[i].Readings.Count)
                    counts[i]++;
            }
            CalculatePoints(GetSetLength(), counts);
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes AveragingMode after the base state, under the key that the deserialization
        /// constructor reads.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(AveragingMode), AveragingMode);
        }
        #endregion
    }

    [Serializable]
    public class DSViewStateSubChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateSubChannel()
        {
        }

        protected DSViewStateSubChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override string Description
        {
            get { return Properties.MathChannelRes.SubtractionChannelDesc; }
        }

        /// <summary>
        /// Limits the channel to two inputs, the minuend and the subtrahend.
        /// </summary>
        public override int MaxAllowedChannels
        {
            get { return 2; }
        }

        /// <summary>
        /// A single input passes through unchanged. With two inputs the result is the first minus
        /// the second, so inputs 10 and 4 give 6.
        /// </summary>
        protected override double DoCalculation(IList<double> values)
        {
            if (values.Count == 1)
                return values[0];
            else
                return values[0] - values[1];
        }
    }
}
