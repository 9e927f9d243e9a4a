/*
 * Holds an epoch and a visible time range for relative-time columns and turns offsets from the
 * epoch into signed strings. The setters of Epoch, StartTime, EndTime and MinTimeDeltaSeconds
 * rebuild TimeFormatString only when the value actually changes, so the format follows the current
 * range; until one of them changes, TimeFormatString stays null.
 */
using System;
using System.Text;

namespace LORRIRIA.Reports.Grid
{
    public class TimeDeltaSyncObject
    {
        private DateTime _epoch;
        private DateTime _startTime;
        private DateTime _endTime;
        private double _timeDelta;
        private string _timeFormatString;

        public DateTime Epoch
        {
            get
            {
                return this._epoch;
            }
            set
            {
                if (this._epoch != value)
                {
                    this._epoch = value;
                    this.UpdateTSS();
                }
            }
        }

        public DateTime StartTime
        {
            get
            {
                return this._startTime;
            }
            set
            {
                if (this._startTime != value)
                {
                    this._startTime = value;
                    this.UpdateTSS();
                }
            }
        }

        public DateTime EndTime
        {
            get
            {
                return this._endTime;
            }
            set
            {
                if (this._endTime != value)
                {
                    this._endTime = value;
                    this.UpdateTSS();
                }
            }
        }

        public TimeSpan TimeRange
        {
            get
            {
                return this.EndTime - this.StartTime;
            }
        }

        public double MinTimeDeltaSeconds
        {
            get
            {
                return this._timeDelta;
            }
            set
            {
                if (this._timeDelta != value)
                {
                    this._timeDelta = value;
                    this.UpdateTSS();
                }
            }
        }

        /// <summary>
        /// The larger of the distances from StartTime to the epoch and from the epoch to EndTime,
        /// which decides which units the format needs.
        /// </summary>
        public TimeSpan MaxFromEpoch
        {
            get
            {
                var beforeEpoch = this.Epoch - this.StartTime;
                var afterEpoch = this.EndTime - this.Epoch;
                if (beforeEpoch > afterEpoch)
                    return beforeEpoch;
                return afterEpoch;
            }
        }

        public string TimeFormatString
        {
            get
            {
                return this._timeFormatString;
            }
            private set
            {
                this._timeFormatString = value;
            }
        }

        private void UpdateTSS()
        {
            // A unit is added once the span reaches one of it, and every smaller unit follows.
            // Example: a 2.5 hour span gives {0:hh\:mm\:ss}, plus fractional digits if the minimum
            // delta needs them.
            var maxSpan = this.MaxFromEpoch;
            var format = new StringBuilder("{0:");
            if (Math.Abs(maxSpan.TotalDays) >= 1)
                format.Append("d\\.");
            if (Math.Abs(maxSpan.TotalHours) >= 1)
                format.Append("hh\\:");
            if (Math.Abs(maxSpan.TotalMinutes) >= 1)
                format.Append("mm\\:");
            if (Math.Abs(maxSpan.TotalSeconds) >= 1)
                format.Append("ss");

            // The number of f specifiers comes from MTReport.GetNumberofSigDigits applied to the
            // smallest delta in seconds; zero adds no fraction.
            var sigDigits = MTReport.GetNumberofSigDigits(this.MinTimeDeltaSeconds);
            if (sigDigits > 0)
                format.Append("\\." + new string('f', sigDigits));

            format.Append('}');
            this.TimeFormatString = format.ToString();
        }

        public string GetTimeSpanString(DateTime current)
        {
            // Converting both sides to UTC compares local and UTC DateTimes on the same clock.
            var span = current.ToUniversalTime() - this.Epoch.ToUniversalTime();
            // Custom TimeSpan formats print no sign, so one is prefixed here, and a zero span gets
            // a minus. Example: epoch 10:00:00 and current 09:59:30 with format {0:mm\:ss} give
            // -00:30.
            if (span.TotalMilliseconds > 0)
                return "+" + string.Format(this.TimeFormatString, span);
            return "-" + string.Format(this.TimeFormatString, span);
        }
    }
}
