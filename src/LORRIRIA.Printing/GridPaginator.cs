using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using MTCommon;
using MTCommon.Extensions;
using MTControls;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.PrintTemplates;
using LORRIRIA.Security;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Represents a paginator for an MTGrid result
    /// </summary>
    /// <typeparam name="T">The type of objects that the grid contains</typeparam>
    public abstract class GridPaginator<T> : ReportPaginator
    {
        readonly List<DocumentPage> pages = new List<DocumentPage>();
        IGridPrintSource<T> _gridSource;
        const double MIN_COLUMN_WIDTH = 20;
        double rowHeight = 10;
        private GridPrintTemplate _template;
        private Typeface Font;
        GlyphTypeface TypeFace;

        private List<int> columnStartIndices;
        private int rowsPerPage;
        private int columnsPerPage;
        /// <summary>
        /// Caps how many copies of the column set are printed side by side. It applies only when
        /// every property fits on one page width.
        /// </summary>
        private int maxAllowedColumns = 6;

        private double columnMargin;
        private bool _isPageCountValid;
        private int _FontSize;
        /// <summary>
        /// Column widths are keyed by PropertyDescription and measured once. They are cleared only
        /// when FontSize changes.
        /// </summary>
        private Dictionary<PropertyDescription, double> _cachedColumnWidths;
        private Dictionary<int, DocumentPage> _pageCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridPaginator&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="padding">The padding.</param>
        /// <param name="gridSource">The grid source.</param>
        public GridPaginator(
			MTReport report,
			Size pageSize,
			Thickness padding,
			IGridPrintSource<T> gridSource)
            : base(report, pageSize, padding)
        {
            _gridSource = gridSource;
            FontSize = 12;
            ColumnMargin = 30;
        }

        /// <summary>
        /// Gets the total number of rows.
        /// </summary>
        /// <value>The total number of rows.</value>
        private int TotalRows
        {
            get { return _gridSource.DataObject.Count; }
        }

        private double _ColumnMargin
        {
            get { return columnMargin; }
            set { columnMargin = value; }
        }

        /// <summary>
        /// Gets or sets the width between two column on the same page.
        /// </summary>
        /// <value>The width between two column on the same page.</value>
        public double ColumnMargin
        {
            get { return _ColumnMargin; }
            set
            {
                if (_ColumnMargin == value)
                {
                    return;
                }

                _ColumnMargin = value;
                _isPageCountValid = false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount"/> and all pages are already known beforehand.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount"/> and all pages are known beforehand; otherwise, <c>false</c>.
        /// </value>
        public override bool IsPageCountValid
        {
            get { return _isPageCountValid; }
        }

        /// <summary>
        /// Gets the number of horizontal pages.
        /// </summary>
        /// <value>The number horizontal pages</value>
        public int PageCountHorizontal
        {
            get
            {
                if (!IsPageCountValid)
                {
                    RepaginateAll();
                }

                return columnStartIndices.Count;
            }
        }

        /// <summary>
        /// Gets the number of vertical pages.
        /// </summary>
        /// <value>The number vertical pages</value>
        public int PageCountVertical
        {
            get
            {
                if (!IsPageCountValid)
                {
                    RepaginateAll();
                }

                // Each vertical page holds rowsPerPage rows in each of the columnsPerPage column
                // sets. For example, 250 rows with 2 sets of 50 rows gives ceil(250 / 2 / 50) = 3.
                return (int)Math.Ceiling((double)TotalRows/columnsPerPage/rowsPerPage);
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets a count of the number of pages currently formatted.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// A count of the number of pages that have been formatted.
        /// </returns>
        public override int PageCount
        {
            get
            {
                if (!IsPageCountValid)
                {
                    RepaginateAll();
                }

                // Pages are numbered with the horizontal index varying fastest: page %
                // PageCountHorizontal picks the column chunk and page / PageCountHorizontal picks
                // the row band.
                return PageCountHorizontal*PageCountVertical;
            }
        }

        /// <summary>
        /// The maximum number of columns that will be allowed per page.
        /// </summary>
        public int MaxPageColumns
        {
            get { return maxAllowedColumns; }
            set
            {
                if (maxAllowedColumns == value)
                {
                    return;
                }

                maxAllowedColumns = value;
                _isPageCountValid = false;
            }
        }

        /// <summary>
        /// Gets or sets the font size of the grid.
        /// </summary>
        /// <value>The size of the font.</value>
        public int FontSize
        {
            get { return _FontSize; }
            set
            {
                if (_FontSize == value)
                {
                    return;
                }

                _FontSize = value;
                _isPageCountValid = false;
                // Measured widths depend on the font size, so the cache is dropped along with the
                // page count.
                _cachedColumnWidths = null;
            }
        }

        /// <summary>
        /// Gets the column widths calculated to dispay the entire grid.
        /// </summary>
        /// <value>The column widths.</value>
        Dictionary<PropertyDescription, double> CachedColumnWidths
        {
            get
            {
                if (_cachedColumnWidths == null)
                {
                    // The dictionary must be assigned before UpdateColumnWidths runs, because that
                    // method adds into the field.
                    _cachedColumnWidths = new Dictionary<PropertyDescription, double>();
                    UpdateColumnWidths();
                }
                return _cachedColumnWidths;
            }
        }

        /// <summary>
        /// Override to define the data context of the grid panel.
        /// </summary>
        protected virtual object DataContext
        {
            get { return null; }
        }

        protected virtual bool CanBeBold
        {
            get { return false; }
        }

        /// <summary>
        /// Repaginates all.
        /// </summary>
        public void RepaginateAll()
        {
            // The template has to be prepared first. It sets Font, which width measurement uses,
            // and it provides the laid-out panel that FitColumn and FitRow measure against.
            _template = PrepareGridElement();

            columnStartIndices = new List<int>();

            // With no rows, columnStartIndices stays empty, and rowsPerPage and columnsPerPage
            // keep their previous values.
            if(_gridSource.DataObject.Count > 0)
            {
                // FitColumn returns the index just past the last property that fits, and it throws
                // if none fits, so the loop always advances. Only the columnsPerPage value from
                // the last chunk survives.
                for (int startIndex = 0; startIndex < _gridSource.Properties.Count; startIndex = FitColumn(startIndex, out columnsPerPage))
                {
                    columnStartIndices.Add(startIndex);
                }

                // When the properties span several page widths, each page shows a single column
                // set. Otherwise as many copies as fit sit side by side, up to maxAllowedColumns.
                if (columnStartIndices.Count > 1)
                {
                    columnsPerPage = 1;
                }
                else
                {
                    columnsPerPage = Math.Min(columnsPerPage, maxAllowedColumns);
                }

                rowsPerPage = FitRow();
            }

            _isPageCountValid = true;
            _pageCache = new Dictionary<int, DocumentPage>();
        }

        /// <summary>
        /// Calculates the width of the property using reflection.
        /// </summary>
        /// <param name="property">The property.</param>
        double GetMaxColumnWidth(PropertyDescription property)
        {
            var sw = Stopwatch.StartNew();
            var values = property.GetValues(_gridSource.DataObject);
			Console.WriteLine("GetMaxColumnWidth(" + property.Heading + "): " + sw.ElapsedMilliseconds);

            // The heading is measured in bold with 8 extra units. The column takes the wider of
            // the heading and the widest value.
            return Math.Max(
				GetMaxColumnWidth(values, property.StringFormat),
				8 + GetStringWidth(property.Heading, FontSize, new Typeface(Font.FontFamily, Font.Style, FontWeights.Bold, Font.Stretch)));
        }

        /// <summary>
        /// When overridden in a derived class, gets the System.Windows.Documents.DocumentPage for the specified page number.
        /// </summary>
        /// <param name="pageNumber">The zero-based page number of the document page that is needed.</param>
        /// <returns>
        /// The System.Windows.Documents.DocumentPage for the specified page number.
        /// </returns>
        public override DocumentPage GetPage(int pageNumber)
        {
            if (!_isPageCountValid)
            {
                RepaginateAll();
            }

            return DoGetPage(pageNumber);
        }

        /// <summary>
        /// Prepares the grid element.
        /// </summary>
        /// <returns></returns>
        private GridPrintTemplate PrepareGridElement()
        {
            var gridPrint = new GridPrintTemplate
                                {
                                    Padding = Padding,
                                    FooterText = {Text = "Page 1 of 1"}
                                };
            // The template is laid out at the full page size with a sample footer, so the
            // GridPanel's layout slot gives the space left over for the grid.
            gridPrint.FooterText.UpdateLayout();
            gridPrint.Measure(PageSize);
            gridPrint.Arrange(new Rect(new Point(0, 0), PageSize));

            Font = new Typeface(gridPrint.FontFamily.Source);
            // This may leave TypeFace null. GetMaxColumnWidth then falls back to FormattedText
            // measurement.
            Font.TryGetGlyphTypeface(out TypeFace);

            gridPrint.HeaderPanel.DataContext = Report;

            return gridPrint;
        }

        /// <summary>
        /// Updates the column widths.
        /// </summary>
        void UpdateColumnWidths()
        {
            var sw = Stopwatch.StartNew();
            // The reoccurring properties come first. A PropertyDescription present in both lists
            // makes Dictionary.Add throw, because keys must be unique.
            foreach (var pair in _gridSource.ReoccurringProperties.Concat(_gridSource.Properties).ToList().Select(val => new Tuple<PropertyDescription, double>(val, GetMaxColumnWidth(val))).ToList())
            {
                _cachedColumnWidths.Add(pair.Item1, pair.Item2);
            }
            Console.WriteLine("UpdateColumnWidths: " + sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Determines whether the specified view can fit.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="maxWidth">The max width.</param>
        /// <returns>
        /// 	<c>true</c> if the specified view can fit; otherwise, <c>false</c>.
        /// </returns>
        bool CanFit(ListView view, double maxWidth)
        {
            view.InvalidateArrange();
            view.UpdateLayout();
            // The fit is strict: a view exactly as wide as maxWidth does not fit.
            return maxWidth > view.DesiredSize.Width;
        }

        /// <summary>
        /// Calculates the number columns that fit on a page of a given width.
        /// </summary>
        /// <param name="colStartIndex">The first property index.</param>
        /// <param name="maxWidth">Maximum width of the column set.</param>
        /// <returns>The property index next to the last available index</returns>
        int CanFitColumns(int colStartIndex, double maxWidth)
        {
            var sw = Stopwatch.StartNew();
            double totalWidth = 2;
            int i;
            for (i = colStartIndex; i < _gridSource.Properties.Count; i++)
            {
                var p = _gridSource.Properties[i];
                totalWidth += CachedColumnWidths[p];
                if (totalWidth >= maxWidth)
                {
                    return i;
                }
            }
			Console.WriteLine("CanFitColumns: " + sw.ElapsedMilliseconds);
            return i;
        }

        /// <summary>
        /// Calculates the number columns that fit on a page of a given width.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="colStartIndex">The first property index.</param>
        /// <param name="maxWidth">Maximum width of the column set.</param>
        /// <returns>The property index next to the last available index</returns>
        int CanFitColumns(ListView view, int colStartIndex, double maxWidth)
        {
            var sw = Stopwatch.StartNew();
            int i;
            for (i = colStartIndex; i < _gridSource.Properties.Count; i++)
            {
                var p = _gridSource.Properties[i];
                ((GridView)view.View).Columns.Add(new GridViewColumn
                {
                    DisplayMemberBinding = new CultureAwareBinding(p.Name) { StringFormat = p.StringFormat },
                    Header = p.Heading,
                    Width = CachedColumnWidths[p]
                });
                if(!CanFit(view, maxWidth))
                {
                    return i;
                }
            }
			Console.WriteLine("CanFitColumns: " + sw.ElapsedMilliseconds);
            return i;
        }

        private void GridSetColumns(GridView view, IEnumerable<PropertyDescription> descriptions)
        {
            foreach (var desc in descriptions)
            {
                view.Columns.Add(new GridViewColumn
                {
                    DisplayMemberBinding = new CultureAwareBinding(desc.Name) { StringFormat = desc.StringFormat, Converter = desc.Converter, ConverterParameter = desc.ConverterParameter },
                    Header = desc.Heading,
                    Width = CachedColumnWidths[desc]
                });
            }
        }

        /// <summary>
        /// Does the get page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns></returns>
        DocumentPage DoGetPage(int page)
        {
            // generate page

            int propIndex = 0;
            if (columnStartIndices.Count > 0)
            {
                // This is the first data row of the page's row band. For example, with 3
                // horizontal chunks, 40 rows per page and one column set, page 7 is band 2 and
                // starts at row 80.
                propIndex = (page / columnStartIndices.Count) * rowsPerPage * columnsPerPage;
            }

            // Every page reuses the same template, and its children are rebuilt here, so a
            // returned DocumentPage shows whatever the most recent GetPage call produced.
            var gridElement = _template;
            gridElement.GridPanel.DataContext = DataContext;
            gridElement.GridPanel.Children.Clear();

            if (Secure.IsEnabled)
            {
                // In secure mode, the signature and reason fields appear only on the first page.
                var sigVisibility = page > 0 ? Visibility.Collapsed : Visibility.Visible;
                var reasonVisibility = page > 0 ? Visibility.Collapsed : Visibility.Visible;
                gridElement.txtSig.Visibility = sigVisibility;
                gridElement.txtReason.Visibility = reasonVisibility;
            }

            for (int i = 0; i < columnsPerPage; i++)
            {
                var gridView = new ListView
                                   {
                                       FontSize = FontSize
                                   };
                var gridDescription = new GridView();
                gridView.View = gridDescription;
                DockPanel.SetDock(gridView, Dock.Left);
                ScrollViewer.SetVerticalScrollBarVisibility(gridView, ScrollBarVisibility.Hidden);
                gridElement.GridPanel.Children.Add(gridView);

                if(i > 0)
                {
                    gridView.Margin = new Thickness(ColumnMargin, gridElement.Margin.Top, gridElement.Margin.Right, gridElement.Margin.Bottom);
                }

                // Reoccurring properties are repeated at the left of every column chunk.
                GridSetColumns(gridDescription, _gridSource.ReoccurringProperties);

                // Every column set on a page shows the same chunk of properties. That chunk runs
                // from its start index up to the next chunk's start, or to the last property.
                int currentColumnsIndex = page%columnStartIndices.Count;
                int start = columnStartIndices[currentColumnsIndex];
                int end = _gridSource.Properties.Count;
                if(currentColumnsIndex + 1 < columnStartIndices.Count)
                {
                    end = columnStartIndices[currentColumnsIndex + 1];
                }
                GridSetColumns(gridDescription, _gridSource.Properties.Skip(columnStartIndices[currentColumnsIndex]).Take(end - start));

                // divide => if a different number of columns is printed at once, the last chunk on each page is empty
                if(propIndex >= TotalRows)
                {
                    // The set is hidden rather than removed, so it still takes up its share of the
                    // layout.
                    gridView.Visibility = Visibility.Hidden;
                    continue;
                }

                int pagingEnd = Math.Min(propIndex + rowsPerPage, TotalRows);
                var listSource = new NotifyingFakeList<T>(_gridSource.DataObject, propIndex, pagingEnd);
                propIndex += rowsPerPage;

                gridView.ItemsSource = listSource;
            }

            // generate page footer text
            if (columnStartIndices.Count > 1)
            {
                // This branch runs only with a single column set, so after the loop propIndex /
                // rowsPerPage is the 1-based vertical page number. For example, with band start 80
                // and 40 rows, propIndex ends at 120 and 120 / 40 = 3.
                gridElement.FooterText.Text = string.Format(PrintingRes.PageNumFormatExtended, propIndex / rowsPerPage, page % columnStartIndices.Count + 1, PageCountVertical, PageCountHorizontal);
            }
            else
            {
                gridElement.FooterText.Text = string.Format(PrintingRes.PageNumFormat, page + 1, this.PageCount);
            }
            gridElement.UpdateLayout();

            // The bleed box is empty and the content box covers the whole page.
            return new DocumentPage(gridElement, PageSize, new Rect(), new Rect(new Point(0, 0), PageSize));
        }

        /// <summary>
        /// Tries to fit as many columns as it can on a single page.
        /// </summary>
        /// <param name="startIndex">The property to start on</param>
        /// <param name="maxAvailableColumns">The maximum available columns.</param>
        /// <returns>The number of properties that fit on the page.</returns>
        int FitColumn(int startIndex, out int maxAvailableColumns)
        {
            // Measures against one data row, with the reoccurring columns placed first so that
            // their width reduces the space left for the rest.
            var gridElement = _template;
            gridElement.GridPanel.Children.Clear();

            // create the grid
            var fitView = new ListView
                              {
                                  FontSize = FontSize
                              };
            var fitDescription = new GridView();
            fitView.View = fitDescription;
            DockPanel.SetDock(fitView, Dock.Left);
            gridElement.GridPanel.Children.Add(fitView);

            NotifyingFakeList<T> data = new NotifyingFakeList<T>(_gridSource.DataObject, 0, 1);
            fitView.ItemsSource = data;

            int newStartIndex = startIndex;
            // The slot comes from the arrange done in PrepareGridElement, not from the newly added
            // view.
            Rect lastHeaderRect = LayoutInformation.GetLayoutSlot(gridElement.GridPanel);

            GridSetColumns(fitDescription, _gridSource.ReoccurringProperties);

            newStartIndex = CanFitColumns(fitView, newStartIndex, lastHeaderRect.Width);

            // When everything fits in one chunk, the view holds exactly the printed columns, so
            // its width is the width of one column set.
            maxAvailableColumns = CalMaxColumns(lastHeaderRect.Width, fitView.DesiredSize.Width, ColumnMargin);

            // Not even one new property fits beside the reoccurring ones, so pagination cannot
            // proceed.
            if (newStartIndex == startIndex)
            {
                throw new ArgumentException(ExceptionsRes.UnableToFitPageContents);
            }

            return newStartIndex;
        }

        private int CalMaxColumns(double totalWidth, double columnWidth, double margin)
        {
            // n sets need n * w + (n - 1) * m <= W, which rearranges to n <= (W + m) / (w + m).
            // For example, W = 1000, w = 300 and m = 30 give floor(1030 / 330) = 3, which uses 960
            // units.
            return (int)Math.Floor((totalWidth + margin) / (columnWidth + margin));
        }

        /// <summary>
        /// Determines how many rows can fit on a page, by measuring the header.
        /// </summary>
        /// <returns>The number of data rows to be printed on the page</returns>
        int FitRow()
        {
            var gridElement = _template;
            gridElement.GridPanel.Children.Clear();

            // create the grid
            var fitView = new ListView
                              {
                                  FontSize = FontSize
                              };
            var fitDescription = new GridView();
            fitView.View = fitDescription;
            DockPanel.SetDock(fitView, Dock.Left);
            gridElement.GridPanel.Children.Add(fitView);

            // All columns are added, but only the height is measured afterwards.
            GridSetColumns(fitDescription, _gridSource.ReoccurringProperties.Concat(_gridSource.Properties));
            return FitGrid(fitView);
        }

        /// <summary>
        /// Measures the grid and returns the number of rows that fit on a single page.
        /// </summary>
        /// <param name="toFit">To fit.</param>
        /// <returns>Number of rows fitting on a page.</returns>
        int FitGrid(ItemsControl toFit)
        {
            // Available height is the panel slot height minus the empty view's height, which is
            // the header. One null item is added to measure a row. For example, a 700-unit slot
            // with a 30-unit header and 20-unit rows gives 33 rows.
            toFit.UpdateLayout();

            Rect lastHeaderRect = LayoutInformation.GetLayoutSlot(toFit);
            double earlierHeight = lastHeaderRect.Height;

            double lastHeight = toFit.DesiredSize.Height;

            earlierHeight -= lastHeight;
            toFit.Items.Add(null);
            toFit.UpdateLayout();

            rowHeight = (toFit.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).ActualHeight;

            return (int)(earlierHeight/rowHeight);
        }

        /// <summary>
        /// Gets the maximal width to print a given list of strings with the
        /// paginators current settings.
        /// </summary>
        /// <param name="strings">The strings to print.</param>
        /// <param name="format">The formatting.</param>
        /// <returns></returns>
        double GetMaxColumnWidth(IEnumerable<object> strings, string format)
        {
            var sw = Stopwatch.StartNew();
            GlyphTypeface tempGlyphTypeFace = null;
            // Values are measured in bold only when CanBeBold is true, so bold cells are never
            // clipped.
            var tempTypeFace = CanBeBold ?
                new Typeface(Font.FontFamily,
                Font.Style,
                FontWeights.Bold,
                Font.Stretch)
                : Font;

            if (TypeFace != null)
            {
                tempTypeFace.TryGetGlyphTypeface(out tempGlyphTypeFace);
            }

            double maxWidth;
            if (tempGlyphTypeFace != null)
            {
                if (format != null)
                {
                    // A DateTime whose format contains "d" in either case is treated as a DateTime
                    // format string. Every other value treats the format as a composite string
                    // such as "{0:N2}". Each value adds 12 units of padding. The sequence must not
                    // be empty, because Max throws on an empty sequence.
                    maxWidth = strings.Max(a => MeasureTextWidth(a is DateTime && format.Contains("d", StringComparison.InvariantCultureIgnoreCase) ? ((DateTime) a).ToString(format) : string.Format(format,a)
                        , FontSize, tempGlyphTypeFace) + 12);
                }
                else
                {
                    maxWidth = strings.Max(a => MeasureTextWidth("" + a, FontSize, tempGlyphTypeFace) + 12);
                }
            }
            else
            {
                if (format != null)
                {
                    maxWidth = strings.Max(a => GetStringWidth(a is DateTime && format.Contains("d", StringComparison.InvariantCultureIgnoreCase) ? ((DateTime)a).ToString(format) : string.Format(format,a), FontSize, tempTypeFace) + 12);
                }
                else
                {
                    maxWidth = strings.Max(a => GetStringWidth(string.Format("{0}", a), FontSize, tempTypeFace) + 12);
                }
            }

            // Enforces a minimum of MIN_COLUMN_WIDTH, so even empty columns keep a usable width.
            maxWidth = Math.Max(maxWidth, MIN_COLUMN_WIDTH);
            Console.WriteLine("GetMaxColumnWidth: " + sw.ElapsedMilliseconds + " Format:" + format);

            return maxWidth;
        }

        /// <summary>
        /// Get the width and height of a string using the system default font
        /// </summary>
        /// <param name="s">
        /// the string 
        /// </param>
        /// <param name="fontSize">
        /// Size of the font.
        /// </param>
        /// <returns>
        /// the width of the string.
        /// </returns>
        double GetStringWidth(string s, double fontSize, Typeface typeface)
        {
            // Measures with the current culture and its reading direction, matching how the values
            // are rendered.
            var text = new FormattedText(s, Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black);
            return text.Width;
        }

        /// <summary>
        /// Gets the height of a string using the system default font
        /// </summary>
        /// <param name="s">
        /// The string
        /// </param>
        /// <param name="fontSize">
        /// Size of the font.
        /// </param>
        /// <returns>
        /// the height of the string.
        /// </returns>
        double GetStringHeight(string s, double fontSize, Typeface typeface)
        {
            var text = new FormattedText(s, Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black);
            return text.Height;
        }

        /// <summary>
        /// Sums the advance widths, which are in em units, and scales them by emSize. No kerning or
        /// shaping is applied. A character missing from the map leaves glyphIndex at 0, so the
        /// width of glyph 0 is used.
        /// </summary>
        public static double MeasureTextWidth(string s, double emSize, GlyphTypeface glyphTypeface)
        {
            double totalWidth = 0;
            for (int i = 0; i < s.Length; ++i)
            {
                char character = s[i];
                ushort glyphIndex;
                glyphTypeface.CharacterToGlyphMap.TryGetValue(character, out glyphIndex);
                double glyphWidth = glyphTypeface.AdvanceWidths[glyphIndex];
                totalWidth += glyphWidth;
            }
            return totalWidth * emSize;
        }

        /// <summary>
        /// Fires paddingChanged
        /// </summary>
        protected override void OnPaddingChanged()
        {
            // recount page
            _isPageCountValid = false;
        }

        /// <summary>
        /// Fires page size changed
        /// </summary>
        protected override void OnPageSizeChanged()
        {
            // recount page
            _isPageCountValid = false;
        }

        /// <summary>
        /// Disposes the paginator
        /// </summary>
        protected override void OnDispose()
        {

        }

        /// <summary>
        /// Gets the preview src.
        /// </summary>
        /// <returns></returns>
        public override DocumentPaginator GetPreviewPaginator()
        {
            return new GridPreviewWrapper<T>(this);
        }
    }

    public class IconAndTextHolder : NotifyPropertyChangedBase
    {
        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        private string _Icon;
        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }
    }
}
