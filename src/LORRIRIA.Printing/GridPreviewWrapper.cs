using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// The pages of a grid paginator for the preview. The grid paginator draws every page on one element,
    /// so each page is taken as a picture that stays as it was when the next page is drawn.
    /// </summary>
    public class GridPreviewWrapper<T> : DocumentPaginator
    {
        private const double Dpi = 96;
        private readonly GridPaginator<T> _paginator;

        public GridPreviewWrapper(GridPaginator<T> paginator)
        {
            _paginator = paginator;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            DocumentPage page = _paginator.GetPage(pageNumber);
            Size size = page.Size;
            var bitmap = new RenderTargetBitmap((int)size.Width, (int)size.Height, Dpi, Dpi, PixelFormats.Pbgra32);
            bitmap.Render(page.Visual);
            bitmap.Freeze();

            var picture = new DrawingVisual();
            using (DrawingContext context = picture.RenderOpen())
                context.DrawImage(bitmap, new Rect(size));
            return new DocumentPage(picture, size, page.BleedBox, page.ContentBox);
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
            get { return new DocumentPaginatorSource(this); }
        }
    }
}
