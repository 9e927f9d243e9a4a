using VelleNix;
using VelleNix.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA
{
    /// <summary>
    /// Unit Extensions.
    /// </summary>
    public static class UnitExtensions
    {
        /// <summary>
        /// All conversions for the Unit.
        /// </summary>
        /// <param name="unit">The Unit.</param>
        /// <returns>The IEnumerable of all conversions of the Unit.</returns>
        public static IEnumerable<Unit> AllConversionsEU(this Unit unit)
        {
            // The unit's own conversions come first in the result, followed by the matching
            // engineering units.
            IEnumerable<Unit> allConversions = unit.AllConversions;

            // Engineering units are matched by the type of their reference unit, not by the unit
            // itself.
            List<Unit> engUnits = Preferences.EngineeringUnits.Where(x => x.ReferenceUnit.Type == unit.Type).Cast<Unit>().ToList();
            List<Unit> others = new List<Unit>();
            if (engUnits.Count > 0)
            {
                foreach (Unit tUnit in engUnits)
                {
                    others.Add(tUnit);
                    // Each engineering unit is followed by units derived from its conversions,
                    // skipping those that share its base.
                    others.AddRange(tUnit.AllConversions.Where(x => x.Base != tUnit.Base).Select(x => (x as Unit).GetDerivedUnit(tUnit as EngineeringUnit)).ToArray());
                }
            }

            // Concat is lazy, so AllConversions is enumerated only when the caller iterates the
            // result.
            return allConversions.Concat(others);
        }

        /// <summary>
        /// Gets all conversions for the Unit including rate units.
        /// </summary>
        /// <param name="unit">The Unit.</param>
        /// <returns>All conversions of this Unit, including RateUnits.</returns>
        public static IEnumerable<Unit> AllConversionsWithRateUnits(this Unit unit)
        {
            // Order: the unit, its rate units, then each matching engineering unit followed by its
            // own rate units.
            List<Unit> conversions = new List<Unit>();
            conversions.Add(unit);

            // Add base rate units
            conversions.AddRange(RateUnit.GetRateUnits(unit));

            // Get all EU units associated with this unit
            foreach (Unit tUnit in Preferences.EngineeringUnits.Where(x => x.ReferenceUnit.Type == unit.Type).Cast<Unit>().ToList())
            {
                conversions.Add(tUnit);
                conversions.AddRange(RateUnit.GetRateUnits(tUnit));
            }

            return conversions;
        }

        /// <summary>
        /// Checks if a Unit matches another Unit.
        /// </summary>
        /// <param name="unit">The first Unit to check against.</param>
        /// <param name="otherUnit">The second Unit to check against.</param>
        /// <returns>True or false if the Units match.</returns>
        public static bool Matches(this Unit unit, Unit otherUnit)
        {
            // Reference check covers the same instance and both null; a null first unit with a
            // non-null second gives false without calling Equals.
            if ((object)unit == (object)otherUnit)
            {
                return true;
            }
            else if ((object)unit != null)
            {
                return unit.Equals(otherUnit);
            }
            else
            {
                return false;
            }
        }
    }
}
