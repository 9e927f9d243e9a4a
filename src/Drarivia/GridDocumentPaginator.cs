/*
 * Adapts a grid paginator to WPF's DocumentPaginator so the grid can be used as a paginated
 * document. Page lookup, count validity, source and page size are all passed straight through to
 * the wrapped paginator.
 */
using LORRIRIA.Printing;
using System.Windows;
using System.Windows.Documents;

namespace Drarivia
{
    internal sealed class GridDocumentPaginator<T> : DocumentPaginator
    {
        private GridPaginator<T> paginator;

        public GridDocumentPaginator(GridPaginator<T> paginator)
        {
            this.paginator = paginator;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            return this.paginator.GetPage(pageNumber);
        }

        public override bool IsPageCountValid
        {
            get
            {
                return this.paginator.IsPageCountValid;
            }
        }

        public override int PageCount
        {
            get
            {
                // The page count given to WPF is the wrapped paginator's horizontal page count.
                return this.paginator.PageCountHorizontal;
            }
        }

        public override Size PageSize
        {
            get
            {
                return this.paginator.PageSize;
            }
            set
            {
                this.paginator.PageSize = value;
            }
        }

        public override IDocumentPaginatorSource Source
        {
            get
            {
                return this.paginator.Source;
            }
        }
    }
}
