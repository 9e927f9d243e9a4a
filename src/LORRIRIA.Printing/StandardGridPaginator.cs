/*
 * Exposes a generic grid paginator through the standard document paginator contract, so its pages
 * can be written out one after another. Every member forwards to the wrapped paginator, so the
 * page count, its validity and the page size all come from it.
 */
using System.Windows;
using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// The pages of a grid paginator as a plain document paginator, for writing them out page after page.
    /// </summary>
    public class StandardGridPaginator<T> : DocumentPaginator
    {
        private readonly GridPaginator<T> _paginator;

        public StandardGridPaginator(GridPaginator<T> paginator)
        {
            _paginator = paginator;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            return _paginator.GetPage(pageNumber);
        }

        public override bool IsPageCountValid
        {
            get { return _paginator.IsPageCountValid; }
        }

        public override int PageCount
        {
            get { return _paginator.PageCount; }
        }

        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            set { _paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            // Each read wraps this paginator in a new source object rather than returning a shared
            // one.
            get { return new DocumentPaginatorSource(this); }
        }
    }
}
