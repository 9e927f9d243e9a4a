/*
 * Derives three sterilization timings from the visible temperature datasets of a report view and
 * exposes them as text properties that raise change notifications. RecalculateData is the single
 * calculation path, and both the child-collection handler and the statistic-calculation handler
 * call it, so a change to the datasets or to the statistic's limits rebuilds all three strings.
 * Each dataset is clipped to the shared date range, scanned in Celsius against the statistic's
 * Tref and Tmin, and the crossing times are combined into equilibration, holding and plateau
 * durations.
 */
namespace LORRIRIA.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelleNix.Units;
    using Reports.Statistics.StatTypes;

    public sealed partial class SterilizationData : MTCommon.NotifyPropertyChangedBase
    {
        /// <summary>
        /// Source of the datasets; its DateRangeVM sets the window that each dataset is clipped to.
        /// </summary>
        private readonly DataViewChildrenCollection _children;
        private readonly SterilizationStatistic _statistic;

        private string _equilibrationTime;
        public string EquilibrationTime
        {
            get { return _equilibrationTime; }
            set
            {
                if (_equilibrationTime.Equals(value))
                    return;

                _equilibrationTime = value;
                OnPropertyChanged(CHelper.A(-1120426309));
            }
        }

        private string _holdingTime;
        public string HoldingTime
        {
            get { return _holdingTime; }
            set
            {
                if (_holdingTime.Equals(value))
                    return;

                _holdingTime = value;
                OnPropertyChanged(CHelper.A(-1120426365));
            }
        }

        private string _plateauPeriod;
        public string PlateauPeriod
        {
            get { return _plateauPeriod; }
            set
            {
                if (_plateauPeriod.Equals(value))
                    return;

                _plateauPeriod = value;
                OnPropertyChanged(CHelper.A(-1120426347));
            }
        }


        public SterilizationStatistic Statistic
        {
            get { return _statistic; }
        }

        #region Event Handlers

        private void statistic_CalculationChanged(object sender, EventArgs e)
        {
            RecalculateData();
        }

        #endregion

        private void children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RecalculateData();
        }

        private void RecalculateData()
        {
            // Only visible DatasetViewState children whose unit is a temperature take part; each
            // is wrapped so that StartIndex and EndIndex bound the samples inside the date range.
            var enumerable = _children.Where(a => a is DatasetViewState && a.Unit.Type == UnitType.Temperature && a.Visible)
                .Select(c => new Statistics.ClippedDatasetVM(c, _children.DateRangeVM)).ToList();

            // If we have no temperature datasets, we cannot determine when sterilization has been completed
            if (!enumerable.Any())
            {
                string noneDetermined = CHelper.A(-1120529414);
                PlateauPeriod = noneDetermined;
                HoldingTime = noneDetermined;
                EquilibrationTime = noneDetermined;
                return;
            }
            
            double upper = _statistic.Tref;
            double lower = _statistic.Tmin;
            var references = new List<DateTime>();
            var complete = DateTime.MaxValue;

            int totalTempDatasets = enumerable.Count();

            foreach (var dsVM in enumerable)
            {
                bool found = false;
                // Per dataset, the first sample at or above Tref becomes its reference time. After
                // that, the first sample below Tmin ends the scan and pulls complete down to the
                // earliest such drop seen across all datasets.
                for (int i = dsVM.StartIndex; i < dsVM.EndIndex; i++)
                {
                    var t = dsVM.ViewState.Time[i].ToUniversalTime();
                    var v = dsVM.ViewState.Unit.Convert(dsVM.ViewState.Values[i].Value, TemperatureC.Instance);

                    if (found && v < lower)
                    {
                        if (t < complete)
                        {
                            complete = t;
                        }
                        break;  // to next dataset
                    }
                    if (!found && v >= upper)
                    {
                        references.Add(t);
                        found = true;
                    }
                }
                dsVM.Dispose();
            }

            // Equilibration needs every dataset to have reached Tref; holding also needs at least
            // one dataset to have fallen below Tmin afterwards.
            var isEquilibrationTime = references.Count == totalTempDatasets;
            var isPlateauPeriod = isEquilibrationTime && complete != DateTime.MaxValue;
            var holdingTime = TimeSpan.Zero;
            var equilibrationTime = TimeSpan.Zero;

            if (isEquilibrationTime)
            {
                // Example: references at 10:00 and 10:03 with complete at 10:30 give equilibration
                // 00:03:00, holding 00:27:00 and plateau 00:30:00.
                var maxElement = references.Max();
                equilibrationTime = maxElement - references.Min();

                if (isPlateauPeriod)
                    holdingTime = complete - maxElement;
            }

            // Any timing that cannot be determined gets the same text used when no temperature
            // dataset exists.
            EquilibrationTime = isEquilibrationTime ? equilibrationTime.ToString() : CHelper.A(-1120529414);
            HoldingTime = isPlateauPeriod ? holdingTime.ToString() : CHelper.A(-1120529414);
            PlateauPeriod = isEquilibrationTime & isPlateauPeriod ? (equilibrationTime + holdingTime).ToString() : CHelper.A(-1120529414);
        }

    }
}
