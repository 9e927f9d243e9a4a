// Stand-in for the maker's MTCommon library: sequence helpers.
using System.Collections.Generic;
using System.Linq;

namespace MTCommon.Extensions.GeneralExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Whether every element equals the first (true for an empty sequence).
        /// </summary>
        public static bool AllElementsEqualC<T>(this IEnumerable<T> source)
        {
            return source.Distinct().Take(2).Count() < 2;
        }
    }
}
