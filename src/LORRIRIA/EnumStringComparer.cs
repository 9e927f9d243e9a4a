/*
 * Orders enum values by their names rather than by their numeric values, through one shared
 * instance.
 */
using System.Collections.Generic;

namespace LORRIRIA
{
    public sealed class EnumStringComparer : IComparer<System.Enum>
    {
        private static readonly EnumStringComparer instance = new EnumStringComparer();
        public static EnumStringComparer Instance { get { return instance; } }

        public int Compare(System.Enum x, System.Enum y)
        {
            // string.CompareTo is culture-sensitive, so the order follows the current culture.
            return x.ToString().CompareTo(y.ToString());
        }
    }
}
