/*
 * Exposes a one-based, inclusive PageRange of another DocumentPaginator as zero-based pages.
 * GetPage shifts each request by the start index. PageCount reports the length of the range after
 * it is clamped to the wrapped paginator's pages. Page size and source pass through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    public class PageRangeDocumentPaginator : DocumentPaginator
    {
        private int _startIndex;
        private int _endIndex;
        private DocumentPaginator _paginator;
        public PageRangeDocumentPaginator(DocumentPaginator paginator, PageRange pageRange)
        {
            _startIndex = pageRange.PageFrom - 1;                //always starts at 0
            _endIndex = pageRange.PageTo - 1;
            _paginator = paginator;                            //the actual paginator

            // The clamp uses the wrapped count at construction. For example, range 3–10 over 5
            // pages gives indices 2 to 4.
            _endIndex = Math.Min(_endIndex, _paginator.PageCount - 1);
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // Page 0 here is page _startIndex of the wrapped paginator, for example page 2 for a
            // range starting at 3.
            return _paginator.GetPage(pageNumber + _startIndex);
        }

        public override bool IsPageCountValid
        {
            // The count always comes from the fixed range and the wrapped count, so it is reported
            // as final.
            get { return true; }
        }

        public override int PageCount
        {
            get
            {
                // A start beyond the last page gives 0. For example, range 7–9 over 5 pages starts
                // at index 6, past the last index 4.
                if (_startIndex > _paginator.PageCount - 1) return 0;
                if (_startIndex > _endIndex) return 0; //empty range, no pages suitable
                // For range 3–10 over 5 pages this is 4 − 2 + 1 = 3.
                return _endIndex - _startIndex + 1;    //return the range
            }
        }

        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            set { _paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return _paginator.Source; }
        }
    }
}
