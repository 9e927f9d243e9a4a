/*
 * Wraps an existing DocumentPaginator so it can be passed where an IDocumentPaginatorSource is
 * expected, returning it unchanged.
 */
using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    public class DocumentPaginatorSource : IDocumentPaginatorSource
    {
        private readonly DocumentPaginator _pag;

        public DocumentPaginatorSource(DocumentPaginator pag)
        {
            _pag = pag;
        }

        public DocumentPaginator DocumentPaginator
        {
            get { return _pag; }
        }
    }
}
