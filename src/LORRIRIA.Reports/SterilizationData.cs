/*
 * Keeps sterilization figures current. The constructor subscribes to the statistic's
 * CalculationChanged and the children's CollectionChanged, then calculates once; Dispose
 * unsubscribes from both.
 */
using System;
using LORRIRIA.Reports.Statistics.StatTypes;

namespace LORRIRIA.Reports
{
    public sealed partial class SterilizationData : IDisposable
    {
        /// <summary>
        /// Follows the temperature channels of <paramref name="children"/> against the limits of <paramref name="statistic"/>.
        /// </summary>
        public SterilizationData(DataViewChildrenCollection children, SterilizationStatistic statistic)
        {
            _children = children;
            _statistic = statistic;
            // The three text results start as empty strings, not null, before RecalculateData
            // runs.
            _equilibrationTime = _holdingTime = _plateauPeriod = string.Empty;
            _statistic.CalculationChanged += statistic_CalculationChanged;
            _children.CollectionChanged += children_CollectionChanged;
            RecalculateData();
        }

        public void Dispose()
        {
            _statistic.CalculationChanged -= statistic_CalculationChanged;
            _children.CollectionChanged -= children_CollectionChanged;
        }
    }
}
