/*
 * Accumulates a lethality total over the clipped samples of a temperature view. Each pair of
 * neighbouring samples contributes Lethality of the lower of the two Celsius temperatures, 10^((T
 * − Tref) / Z) or 0 below Tmin, scaled by the gap between them divided by trefSeconds. Tmin, Z,
 * Tref and trefSeconds raise CalculationChanged on change; DisplayData only raises
 * PropertyChanged. Subclasses supply the resource keys and may replace UnitLabel.
 */
using System;
using System.Linq;
using System.Text;
using LORRIRIA.Reports.DSViewStates;
using MTCommon.Extensions;
using VelleNix.Units;
using LORRIRIA.Properties;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class SterilizationStatistic : Statistic
    {
        /// <summary>
        /// Raises only PropertyChanged, so toggling it does not trigger a recalculation.
        /// </summary>
        private bool _displayData;
        public virtual bool CanDisplayAdditionalData
        {
            get { return true; }
        }
        public bool DisplayData
        {
            get { return _displayData; }
            set
            {
                if (_displayData.Equals(value)) return;
                _displayData = value;
                OnPropertyChanged("DisplayData");
            }
        }

        private double _Tmin;
        public double Tmin
        {
            get { return _Tmin; }
            set
            {
                if (value == _Tmin) return;
                _Tmin = value;
                OnPropertyChanged("Tmin");
                OnCalculationChanged();
            }
        }

        private double _Z;
        public double Z
        {
            get { return _Z; }
            set
            {
                if (value == _Z) return;
                _Z = value;
                OnPropertyChanged("Z");
                OnCalculationChanged();
            }
        }

        private double _Tref;
        public double Tref
        {
            get { return _Tref; }
            set
            {
                if (value == _Tref) return;
                _Tref = value;
                OnPropertyChanged("Tref");
                OnCalculationChanged();
            }
        }

        private int _trefSeconds;
        public int trefSeconds
        {
            get { return _trefSeconds; }
            set
            {
                if (value == _trefSeconds) return;
                _trefSeconds = value;
                OnPropertyChanged("trefSeconds");
                OnCalculationChanged();
            }
        }

        protected virtual string UnitLabel
        {
            get { return Resources.MinuteAbbreviation; }
        }


        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Any unit type other than temperature gets a message instead of a number.
            if (set.ViewState.Unit.Type != UnitType.Temperature) return "Not applicable for this unit";
            if (set.Values.Count == 0) return "N/A";

            // Samples are converted to Celsius, so Tmin, Tref and Z are read as Celsius values.
            var calcUnit = TemperatureC.Instance;
            double totalUnits = 0;
            // The divisor for each interval; a trefSeconds of 0 gives a zero duration, so the
            // total becomes infinite or NaN.
            var duration = new TimeSpan(0, 0, trefSeconds);
            // Starts one past StartIndex so each sample pairs with its predecessor; EndIndex is
            // exclusive, and a single sample leaves the total at 0.
            for (var i = set.StartIndex + 1; i < set.EndIndex; i++)
            {
                // we just want to use the lowest value for the calculation since
                // it is the "worst" case
                var currentValue =
                    Math.Min(set.ViewState.Unit.Convert(set.ViewState.Values[i].Value, calcUnit),
                             set.ViewState.Unit.Convert(set.ViewState.Values[i - 1].Value, calcUnit));

                // Times are subtracted in UTC so a daylight-saving change does not stretch or
                // shrink an interval.
                var timeElapsed = set.ViewState.Time[i].ToUniversalTime() - set.ViewState.Time[i - 1].ToUniversalTime();

                //calculates the lethality of a temperature, and multiplies it by the ratio of the time elapsed
                //to the determined smallest unit of time, or resolution
                totalUnits += Lethality(currentValue) * (timeElapsed.TotalMinutes / duration.TotalMinutes);
            }

            // Rounded to two decimals and printed with the default format.
            var toReturn = Math.Round(totalUnits, 2).ToString();
            if (appendUnit)
                toReturn += " " + UnitLabel;
            return toReturn;
        }

        public double Lethality(double temperature)
        {
            // At T equal to Tref the factor is 1; each Z degrees above or below multiplies or
            // divides it by 10.
            return (temperature >= Tmin) ? Math.Pow(10, ((temperature - Tref) / Z)) : 0;
        }
    }
}
