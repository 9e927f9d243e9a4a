/*
 * Prints one graph as a single page. The constructor binds a graph print template to the graph and
 * wraps it in a border with the page's size and padding. GetPage lays that border out at page size
 * and returns it. Padding and page-size changes from the base class are pushed onto the border.
 * The legend can be shown or hidden at any time after construction, and disposing clears the
 * template's data context.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.PrintTemplates;

namespace LORRIRIA.Printing
{
    public class MTGraphPaginator : ReportPaginator
    {
        private readonly GraphPrintTemplate _graphPrintTemplate;
        private Border _template;

        public MTGraphPaginator(MTGraph graph,
            System.Windows.Size pageSize,
            System.Windows.Thickness padding
            , bool showLegend) : base(graph, pageSize, padding)
        {
            _graphPrintTemplate = new GraphPrintTemplate
            {
                DataContext = graph
            };

            _template = new Border
            {
                Child = _graphPrintTemplate,
                Height = pageSize.Height,
                Width = pageSize.Width,
                Padding = Padding
            };

            UpdateLegendVisibility(showLegend);
        }

        protected override void OnPaddingChanged()
        {
            // _template stays null until the constructor body assigns it, so any call before then
            // is skipped.
            if (_template == null)
                return;

            _template.Padding = Padding;
        }

        protected override void OnPageSizeChanged()
        {
            if (_template != null)
            {
                _template.Height = PageSize.Height;
                _template.Width = PageSize.Width;
            }
        }

        public void UpdateLegendVisibility(bool showLegend)
        {
            // Collapsed rather than Hidden, so a hidden legend takes no layout space.
            _graphPrintTemplate.Legend.Visibility = showLegend
                ? System.Windows.Visibility.Visible
                : System.Windows.Visibility.Collapsed;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // The border needs measuring, arranging and a layout pass to have its final size
            // before it goes onto a page; every page number gets this same border, matching
            // PageCount of 1.
            _template.Measure(PageSize);
            _template.Arrange(new System.Windows.Rect(PageSize));
            _template.UpdateLayout();

            // The bleed box is empty and the content box covers the whole page.
            return new DocumentPage(_template, PageSize, new System.Windows.Rect(0, 0, 0, 0), new System.Windows.Rect(PageSize));
        }

        public override bool IsPageCountValid
        {
            get { return true; }
        }

        public override int PageCount
        {
            get { return 1; }
        }

        protected override void OnDispose()
        {
            _graphPrintTemplate.DataContext = null;
        }
    }
}
