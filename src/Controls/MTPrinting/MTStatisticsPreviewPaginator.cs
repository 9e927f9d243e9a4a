/*
 * Wraps an MTStatisticsPaginator for preview. Page retrieval, page-size reads and writes, validity
 * and source all pass straight through to the wrapped paginator. Only the page count differs: it
 * reports the wrapped paginator's FirstPageWithStatistics value.
 */
using System.Windows;
using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    public class MTStatisticsPreviewPaginator : DocumentPaginator
    {
        private MTStatisticsPaginator _paginatorSource;
        public MTStatisticsPreviewPaginator(MTStatisticsPaginator paginator)
        {
            _paginatorSource = paginator;
        }
        public override DocumentPage GetPage(int pageNumber)
        {
            return _paginatorSource.GetPage(pageNumber);
        }

        public override bool IsPageCountValid
        {
            get { return _paginatorSource.IsPageCountValid; }
        }

        public override int PageCount
        {
            get 
            {
                // GetPage still forwards any page number unchanged, so only the count differs from
                // the wrapped paginator.
                return _paginatorSource.FirstPageWithStatistics;
            }
        }

        public override Size PageSize
        {
            get
            {
                return _paginatorSource.PageSize;
            }
            set { _paginatorSource.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return _paginatorSource.Source; }
        }
    }
}
