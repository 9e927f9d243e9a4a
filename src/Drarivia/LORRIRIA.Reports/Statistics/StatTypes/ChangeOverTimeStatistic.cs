/*
 * Computes the rate of change of a clipped dataset per chosen unit of time. Absolute mode uses the
 * first and last values; the other mode uses the slope of a least-squares line through every
 * value. Changing LineFitMethod or TimeDuration raises a property change and then
 * OnCalculationChanged, which flags the statistic so that Name switches from the plain resource to
 * a per-duration label. Clone copies both settings and forces that flagged state.
 */
using System;
using System.Collections.Generic;
using VelleNix.Units;
using MTCommon.Extensions;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class ChangeOverTimeStatistic : Statistic
    {
        #region Fields
        /// <summary>
        /// This stays false until the first calculation change. While it is false, Name falls back
        /// to the base name instead of the duration label.
        /// </summary>
        private bool calcChanged = false;
        private LineFitMethod _LineFitMethod;
        /// <summary>
        /// Defaults to one second. GetResult casts this value to int and treats the result as the
        /// number of seconds in one unit.
        /// </summary>
        private Duration _TimeDuration = Duration.Second;
        #endregion

        #region Constructors
        public ChangeOverTimeStatistic() : base()
        {
        }
        #endregion

        #region Properties

        #region IStatistic Properties
        public override string Name
        {
            get
            {
                if (calcChanged)
                    return string.Format(LORRIRIA.Properties.StatisticsRes.ChangePerNameFormat, TimeDuration.GetDescription());
                else
                    return base.Name;
            }
        }
        #endregion


        public LineFitMethod LineFitMethod
        {
            get
            {
                return _LineFitMethod;
            }
            set
            {
                // An unchanged value returns early, so no property change or recalculation notice
                // is raised.
                if (value == _LineFitMethod)
                    return;

                _LineFitMethod = value;
                OnPropertyChanged("LineFitMethod");
                OnCalculationChanged();
            }
        }

        public Duration TimeDuration
        {
            get
            {
                return _TimeDuration;
            }
            set
            {
                if (value == _TimeDuration)
                    return;

                _TimeDuration = value;
                OnPropertyChanged("TimeDuration");
                OnCalculationChanged();
            }
        }

        protected override string NameResource
        {
            get
            {
                return LORRIRIA.Properties.StatisticsRes.ChangePerUnitOfTime;
            }
        }
        protected override string DescriptionResource
        {
            get
            {
                return LORRIRIA.Properties.StatisticsRes.ChangePerUnitOfTimeLong;
            }
        }
        #endregion

        /// <summary>
        /// The flag is set before Name is raised, so a listener that reads Name already gets the
        /// duration label.
        /// </summary>
        protected override void OnCalculationChanged()
        {
            calcChanged = true;
            OnPropertyChanged("Name");
            base.OnCalculationChanged();
        }

        #region IStatistic Methods

        #region GetResult
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Fewer than two values give no rate, because both the endpoint difference and a line
            // fit need two points.
            if (set.Values.Count < 2)
                return LORRIRIA.Properties.Resources.NoValuesInSet;

            if (LineFitMethod == LineFitMethod.Absolute)
            {
                // The endpoints are read from the full view-state list at StartIndex and EndIndex
                // - 1, so EndIndex is treated as exclusive.
                double deltaY = set.ViewState.Values[set.EndIndex - 1].Value - set.ViewState.Values[set.StartIndex].Value;
                double durationInSeconds = DurationStatistic.GetDuration(set).TotalSeconds;
                // For example, a 120 s span with a unit worth 60 gives 2 units, and a rise of 10
                // then yields 5 per unit.
                durationInSeconds /= (int)TimeDuration;

                return Statistic.FormatHighPrecisionDouble(set.ViewState, deltaY / durationInSeconds, appendUnit);
            }
            else
            {
                double slope;
                double intercept;

                // StartIndex is passed as the offset so that each clipped value pairs with its own
                // timestamp in the full time list.
                LeastSquaresFitLinear(set.ViewState.Time, set.Values, set.StartIndex, out slope, out intercept);

                // The fitted slope is per second, so multiplying by the unit's seconds gives the
                // change per unit.
                return Statistic.FormatHighPrecisionDouble(set.ViewState, slope * (int)TimeDuration, appendUnit);
            }
        }
        #endregion

        #region Clone
        public override object Clone()
        {
            ChangeOverTimeStatistic clone = new ChangeOverTimeStatistic()
            {
                LineFitMethod = this.LineFitMethod,
                TimeDuration = TimeDuration
            };

            // The setters skip values equal to the defaults, so this call ensures the clone still
            // shows the duration label.
            clone.OnCalculationChanged();

            return clone;
        }
        #endregion
        #endregion

        #region Helper Methods
        /// <summary>
        /// Fits y = m·x + c, where x is the seconds elapsed since x[0]. Because y[i] pairs with x[i
        /// + xOffset], x must hold at least xOffset + y.Count entries, and the intercept is
        /// measured from x[0] rather than from x[xOffset].
        /// </summary>
        public static void LeastSquaresFitLinear(IList<DateTime> x, IList<DBox> y, int xOffset, out double m, out double c)
        {
            double sumX = 0.0;
            double sumY = 0.0;
            double sumXY = 0.0;
            double sumX2 = 0.0;

            for (int i = 0; i < y.Count; i++)
            {
                // Times are converted to UTC so that a daylight-saving shift inside the range does
                // not distort the elapsed seconds.
                DateTime initialTime = x[0].ToUniversalTime();
                double xVal = (x[i + xOffset].ToUniversalTime() - initialTime).TotalSeconds;
                double yVal = y[i].Value;

                sumX += xVal;
                sumY += yVal;
                sumXY += (xVal * yVal);
                sumX2 += (xVal * xVal);
            }

            // The denominator n·Σx² − (Σx)² is zero when all x are equal, for example a single
            // point or identical timestamps. In that case both outputs are reported as 0 instead
            // of dividing by zero.
            double sumDenominator = ((y.Count * sumX2) - Math.Pow(sumX, 2));

            if (sumDenominator == 0.0)
            {
                c = 0.0; //Y-intercert
                m = 0.0; //Slope
                return;
            }

            c = ((sumX2 * sumY) - (sumX * sumXY)) / sumDenominator; //Y-intercert
            m = ((y.Count * sumXY) - (sumX * sumY)) / sumDenominator; //Slope
        }
        #endregion
    }
}
