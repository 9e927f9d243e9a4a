using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Makes one of each kind of a base type that the program defines.
    /// </summary>
    public static class ActivatorHelper
    {
        /// <summary>
        /// Gets a new instance of every concrete type derived from <typeparamref name="T"/> in its assembly that has a public parameterless constructor.
        /// </summary>
        public static IList<T> Activate<T>()
        {
            return typeof(T).Assembly.GetTypes()
                .Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic && t.GetConstructor(System.Type.EmptyTypes) != null)
                .Select(t => (T)System.Activator.CreateInstance(t))
                .ToList();
        }
    }
}
