/*
 * Wraps a list of unit items; the implicit conversion below is the only way to make one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// The unit preferences a graph is scaled by.
    /// </summary>
    public sealed class ValueUnitStyle
    {
        private ValueUnitStyle(IList<UnitItem> units)
        {
            Units = units;
        }

        public IList<UnitItem> Units { get; private set; }

        /// <summary>
        /// Keeps the given collection itself, not a copy, so later changes to it show through
        /// Units.
        /// </summary>
        public static implicit operator ValueUnitStyle(ObservableCollection<UnitItem> units)
        {
            return new ValueUnitStyle(units);
        }
    }
}
