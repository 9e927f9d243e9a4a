/*
 * Abstract base for statistics configured by a single Threshold value, whose displayed name
 * switches from the base name to a formatted resource string once the calculation has changed.
 * Changing Threshold runs OnCalculationChanged, which sets CalcChanged and raises a Name change so
 * views read Name again with the threshold filled in. Subclasses supply FormattedNameResource and
 * may override GetFormattedName.
 */
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [Serializable]
    public abstract class SingleDoubleStatistic : Statistic
    {
        #region Properties

        protected abstract string FormattedNameResource { get; }

        public override string Name
        {
            get
            {
                // Until a calculation change has happened, the plain base name is shown.
                if (CalcChanged)
                {
                    var name = Properties.StatisticsRes.ResourceManager.GetString(FormattedNameResource);
                    if (string.IsNullOrWhiteSpace(FormattedNameResource))
                        name = FormattedNameResource;

                    return GetFormattedName(name);
                }

                return base.Name;
            }
        }

        /// <summary>
        /// Set by OnCalculationChanged and by the deserialization hook; this class never clears it.
        /// </summary>
        protected bool CalcChanged { get; set; }

        private double _Threshold;
        public double Threshold
        {
            get
            {
                return _Threshold;
            }
            set
            {
                // Equal values are ignored, so neither notification fires.
                if (value == _Threshold) return;
                _Threshold = value;

                OnPropertyChanged("Threshold");
                OnCalculationChanged();
            }
        }

        #endregion Properties

        /// <summary>
        /// Substitutes Threshold for {0}, formatted with the current culture: a format of "Above
        /// {0}" with a Threshold of 30 gives "Above 30".
        /// </summary>
        protected virtual string GetFormattedName(string format)
        {
            return string.Format(format, this.Threshold);
        }

        /// <summary>
        /// Runs as deserialization starts, before the field values are restored.
        /// </summary>
        [OnDeserializing]
        private void OnDeserialized(StreamingContext context)
        {
            CalcChanged = true;
        }

        protected override void OnCalculationChanged()
        {
            CalcChanged = true;
            // Name depends on CalcChanged, so bindings are told to read it again, and it now takes
            // the formatted branch.
            OnPropertyChanged("Name");
            base.OnCalculationChanged();
        }
    }
}
