using System.Collections.Generic;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Represens Data for ListDocPaginator,
    /// it has all the pages in order with props like
    /// ColumnStartIndex & ColumnCount
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GridDataSource<T>
    {
        /// <summary>
        /// Initialised empty, so pages can be added without creating the list first.
        /// </summary>
        public List<IEnumerable<T>> ItemsSources { get; set; } = new List<IEnumerable<T>>();
        public int ColumnStartIndex { get; set; }
        public int ColumnCount { get; set; }
    }
}
