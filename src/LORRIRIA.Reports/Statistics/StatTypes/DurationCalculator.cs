/*
 * Totals the time a clipped dataset spends passing a caller-supplied value test, adding each
 * sample interval whose tested value passes.
 */
using System;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    public class DurationCalculator
    {
        #region Private Fields
        private ClippedDatasetVM _set;
        #endregion

        #region Constructors
        public DurationCalculator(ClippedDatasetVM set)
        {
            _set = set;
        }
        #endregion

        #region Methods

        #region GetDurations
        public TimeSpan GetDuration(Func<double, bool> thresholdTest)
        {
            TimeSpan duration = TimeSpan.Zero;

            // The loop starts at StartIndex + 1 because each step measures the interval back to
            // the previous timestamp.
            for (int i = _set.StartIndex + 1; i < _set.EndIndex; i++)
            {
                int index = i;
                // When the view's base unit is time, the value at the start of the interval (i −
                // 1) is tested; otherwise the value at its end is tested.
                if (_set.ViewState.ViewBaseUnit.Type == VelleNix.Units.UnitType.Time)
                    index--;

                double value = _set.ViewState.Values[index].Value;
                if (thresholdTest(value))
                    duration += (_set.ViewState.Time[i].ToUniversalTime() - _set.ViewState.Time[i - 1].ToUniversalTime());
            }

            return duration;
        }
        #endregion

        #endregion
    }
}
