using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// The rows and columns that a grid paginator prints.
    /// </summary>
    /// <typeparam name="T">The type of the rows.</typeparam>
    public interface IGridPrintSource<T>
    {
        /// <summary>The columns, spread over as many pages as their widths need.</summary>
        ReadOnlyCollection<PropertyDescription> Properties { get; }

        /// <summary>The columns repeated on every page.</summary>
        ReadOnlyCollection<PropertyDescription> ReoccurringProperties { get; }

        /// <summary>The rows.</summary>
        IList<T> DataObject { get; }
    }
}
