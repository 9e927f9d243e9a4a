/*
 * Computes an Arrhenius-weighted average temperature over a clipped dataset. Each reading is
 * converted to kelvin and weighted by exp(-ActivationEnergy / (GasConstant * T)), and the mean
 * weight is turned back into one temperature in the dataset's own unit. Changing either constant
 * raises property and calculation-changed notifications, and Clone carries both constants to the
 * copy.
 */
using VelleNix.Units;
using LORRIRIA.Reports.Statistics;
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public class MKTStatistic : Statistic
    {
        /// <summary>
        /// With these defaults, ActivationEnergy / GasConstant is 10000 K, the ratio that sets how
        /// strongly readings are weighted.
        /// </summary>
        private double _ActivationEnergy = 83144.72;
        private double _GasConstant = 8.314472;

        #region Constructors

        public MKTStatistic()
        {
        }

        #endregion Constructors

        #region Properties

        public double ActivationEnergy
        {
            get
            {
                return _ActivationEnergy;
            }
            set
            {
                // Equal values are ignored, so no change notification fires.
                if (value == _ActivationEnergy) return;
                _ActivationEnergy = value;

                OnPropertyChanged("ActivationEnergy");
                OnCalculationChanged();
            }
        }

        public double GasConstant
        {
            get { return _GasConstant; }
            set
            {
                if (value == _GasConstant) return;
                _GasConstant = value;

                OnPropertyChanged("GasConstant");
                OnCalculationChanged();
            }
        }

        protected override string NameResource
        {
            get { return "MKTStatisticName"; }
        }

        protected override string DescriptionResource
        {
            get { return "MKTStatisticDescription"; }
        }

        #endregion Properties

        #region Methods

        public override object GetResult(LORRIRIA.Reports.Statistics.ClippedDatasetVM set, bool appendUnit)
        {
            // Only temperature units can be converted to kelvin, so any other unit gets the
            // no-data text.
            if (set.ViewState.Unit.Type != UnitType.Temperature) return LORRIRIA.Properties.StatisticsRes.StatisticNoData;

            if (set.Values.Count == 0) return "--";

            double mkt = 0;
            double tempK;

            foreach (var value in set.Values)
            {
                tempK = set.ViewState.Unit.Convert(value.Value, TemperatureK.Instance);
                // Higher temperatures give larger terms, so hot readings dominate the sum.
                mkt += Math.Exp(-ActivationEnergy / (GasConstant * tempK));
            }

            // The sum is zero only when every term underflows, for example at extremely low
            // temperatures, and its log would then be negative infinity; in that case the result
            // is forced to 0 K. Otherwise T = (E/R) / -ln(mean). A single reading of 298.15 K
            // gives a mean of exp(-33.54), which returns 298.15 K.
            if (mkt <= 0)
                mkt = 0;
            else
                mkt = (-(ActivationEnergy / GasConstant) / Math.Log(mkt / set.Values.Count, Math.E));

            // Converts back from kelvin to the dataset's unit before formatting.
            mkt = TemperatureK.Instance.Convert(mkt, set.ViewState.Unit);

            return FormatDouble(set.ViewState, mkt, appendUnit);
        }

        /// <summary>
        /// The setters skip values equal to the defaults, so the explicit OnCalculationChanged call
        /// makes sure the copy signals a change either way.
        /// </summary>
        public override object Clone()
        {
            var mkt = new MKTStatistic();
            mkt.ActivationEnergy = this.ActivationEnergy;
            mkt.GasConstant = this.GasConstant;
            mkt.OnCalculationChanged();
            return mkt;
        }

        #endregion Methods
    }
}
