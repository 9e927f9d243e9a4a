// Stand-in for the maker's VelleNix device SDK: readings, their values and status.
using System;
using System.Collections.Generic;

namespace VelleNix
{
    public partial class Device
    {
        [Flags]
        public enum ReadingStatus
        {
            Normal = 0,
            IsInvalid = 1,
            Alarm = 2,
        }

        public enum ReadingAlarmThresholdType
        {
            Low,
            High,
        }

        /// <summary>
        /// An alarm threshold a reading has met.
        /// </summary>
        [Serializable]
        public class ReadingAlarmThreshold
        {
            public ReadingAlarmThreshold(ReadingAlarmThresholdType type, double value)
            {
                Type = type;
                Value = value;
            }

            public ReadingAlarmThresholdType Type { get; private set; }
            public double Value { get; private set; }
        }

        /// <summary>
        /// One channel's value in a reading, in the channel's sensor unit.
        /// </summary>
        [Serializable]
        public class ReadingData
        {
            private List<ReadingAlarmThreshold> thresholds;

            public ReadingData(double value, ReadingStatus status = ReadingStatus.Normal)
            {
                Value = value;
                Status = double.IsNaN(value) ? ReadingStatus.IsInvalid : status;
            }

            public double Value { get; set; }
            public ReadingStatus Status { get; set; }
            public string Annotation { get; set; }

            public List<ReadingAlarmThreshold> MetAlarmThresholds
            {
                get { return thresholds ?? (thresholds = new List<ReadingAlarmThreshold>()); }
            }
        }

        /// <summary>
        /// A timestamped reading of all channels.
        /// </summary>
        [Serializable]
        public class ReadingValue
        {
            public ReadingValue(DateTime timeStamp, params ReadingData[] channelValues)
            {
                TimeStamp = timeStamp;
                ChannelValues = channelValues;
            }

            public ReadingValue(DateTime timeStamp, params double[] values)
                : this(timeStamp, Array.ConvertAll(values, v => new ReadingData(v)))
            {
            }

            [field: NonSerialized]
            public event Action<ReadingValue, Helpers.AnnotationChangedEventArgs> AnnotationChanged;

            public DateTime TimeStamp { get; set; }
            public IList<ReadingData> ChannelValues { get; private set; }

            /// <summary>The reading's number in its dataset, counting from one.</summary>
            public int Number { get; set; }

            public void SetAnnotation(int channel, string annotation)
            {
                ChannelValues[channel].Annotation = annotation;
                var handler = AnnotationChanged;
                if (handler != null)
                    handler(this, new Helpers.AnnotationChangedEventArgs(channel));
            }
        }

        /// <summary>
        /// A reading rate.
        /// </summary>
        [Serializable]
        public class ReadingRateInfo
        {
            public ReadingRateInfo(double seconds)
            {
                Seconds = seconds;
            }

            public double Seconds { get; private set; }

            public TimeSpan Interval
            {
                get { return TimeSpan.FromSeconds(Seconds); }
            }

            public override bool Equals(object obj)
            {
                var other = obj as ReadingRateInfo;
                return other != null && other.Seconds == Seconds;
            }

            public override int GetHashCode()
            {
                return Seconds.GetHashCode();
            }

            public override string ToString()
            {
                var t = Interval;
                return t.TotalDays >= 1 ? t.TotalDays + " day(s)" : t.TotalHours >= 1 ? t.TotalHours + " hour(s)" : t.TotalMinutes >= 1 ? t.TotalMinutes + " minute(s)" : Seconds + " second(s)";
            }
        }
    }
}
