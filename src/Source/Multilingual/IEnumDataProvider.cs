/*
 * Declares a contract whose implementers supply a sequence of T values.
 */
using System.Collections.Generic;

namespace LORRIRIA
{
    public interface IEnumDataProvider<T>
    {
        IEnumerable<T> GetValues();
    }
}
