/*
 * Wraps the device library's serial and hex ID comparisons and adds null-tolerant checks on lists
 * and arrays.
 */
using System.Collections.Generic;
using VelleNix;

namespace LORRIRIA
{
    internal static partial class Extensions
    {
        internal static bool SerialIDsEqual(string a, string b)
        {
            return VelleNix.Extensions.SerialIDsEqual(a, b);
        }

        internal static bool SerialIDsEqual(Device a, Device b)
        {
            // Two devices match only when both are non-null, so null with null gives false.
            return a != null && b != null && SerialIDsEqual(a.SerialNumber, b.SerialNumber);
        }

        internal static bool HexIDsEqual(string a, string b)
        {
            return VelleNix.Extensions.HexIDsEqual(a, b);
        }

        internal static bool ListAny<T>(this IList<T> list)
        {
            return list != null && list.Count > 0;
        }

        /// <summary>
        /// A null or empty list gives default(T): null for a reference type, 0 for int.
        /// </summary>
        internal static T ListFirstOrDefault<T>(this IList<T> list)
        {
            return list != null && list.Count > 0 ? list[0] : default(T);
        }

        internal static bool ArrayAny<T>(this T[] array)
        {
            return array != null && array.Length > 0;
        }
    }
}
