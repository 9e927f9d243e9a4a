using System.Collections.Generic;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Represents a group of <see cref="GridListSubsection"/>s along with an associated heading.
    /// </summary>
    /// <typeparam name="T">The type of object from which the generator should look for printables.</typeparam>
    public interface IGridListSection<T>
    {
        string Heading { get; }

        /// <summary>
        /// Heading takes no source, so it stays the same whatever source is passed here.
        /// </summary>
        IEnumerable<GridListSubsection> GetSubsections(T source);
    } // end interface
} // end namespace LORRIRIA.Printing
