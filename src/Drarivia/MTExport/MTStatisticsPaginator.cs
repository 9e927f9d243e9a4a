/*
 * Splits a statistics report into printed pages that hold a summary, a grid of dataset rows and a
 * grid of statistics rows. Repaginate first measures column widths once per font size. It then
 * splits each grid's columns into horizontal groups that fit the page width and walks the rows
 * down in vertical bands, recording one page view model per band and column group. During
 * pagination pages are only described; GetPage later rebuilds one page's ListViews from its view
 * model on a single shared template. PageCount, FirstPageWithStatistics and GetPage repaginate
 * lazily whenever a change to font size, column margin, padding or page size has cleared
 * _isPageCountValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.PrintTemplates;
using LORRIRIA.Reports.Statistics;

using LORRIRIA.Security;


using LORRIRIA.Reports;

using MTCommon.Extensions;
using MTControls;


namespace LORRIRIA.Printing
{
    public class MTStatisticsPaginator : ReportPaginator
    {
        /// <summary>
        /// Template used for measuring while paginating, and afterwards the one visual that GetPage
        /// fills for every page it returns.
        /// </summary>
        private StatisticsPrintTemplate _template;
        private IGridPrintSource<StatisticsGridRow> _statisticsGridSource;
        private IGridPrintSource<DatasetSummaryVM> _datasetGridSource;
        /// <summary>
        /// One entry per output page, in print order; GetPage indexes this list directly.
        /// </summary>
        private List<MTStatisticsPrintViewModel> _pageViewModels;

        /// <summary>
        /// Index of the first column of each horizontal column group. For example, [0, 5, 9] gives
        /// groups 0–4, 5–8 and 9 to the end, so the report is three pages wide.
        /// </summary>
        private List<int> _datasetStartIndices;
        /// <summary>
        /// How many copies of the grid, each holding a different slice of rows, sit side by side on
        /// one page; forced to 1 when the columns span more than one group.
        /// </summary>
        private int _datasetColumnsPerPage;
        /// <summary>
        /// Height of one rendered row, taken from a sample row and used to work out how many rows
        /// fit below the rest of the template.
        /// </summary>
        private double _datasetGridRowHeight;
        private Dictionary<PropertyDescription, double> _cachedDatasetColumnWidths;
        private List<NotifyingFakeList<DatasetSummaryVM>> _datasetSources;
        
        private List<NotifyingFakeList<StatisticsGridRow>> _statsSource;
        private List<int> _statsStartIndices;
        private int _statsColumnsPerPage;
        private double _statsGridRowHeight;
        private Dictionary<PropertyDescription, double> _cachedStatisticColumnWidths;

        /// <summary>
        /// Count of pages added up to the end of the first vertical band that placed statistics
        /// rows; stays 0 if no statistics are placed.
        /// </summary>
        private int _firstPageWithStatistics;

        public MTStatisticsPaginator(MTStatisticsView report, Size pageSize, Thickness padding)
            : base(report, pageSize, padding)
        {
            // These wrap the report as the data, column descriptions and repeated leading columns
            // of each grid.
            _datasetGridSource = new DatasetGridPrintSource(report);
            _statisticsGridSource = new StatsGridPrintSource(report);

            _pageViewModels = new List<MTStatisticsPrintViewModel>();
            
            // Goes through the setter, so the width caches start empty and pagination is marked
            // invalid.
            FontSize = 12;
            ColumnMargin = 30;
        }

        /// <summary>
        /// Widths are measured lazily and kept until FontSize changes. Both caches depend only on
        /// font and data, not on page size or padding.
        /// </summary>
        private Dictionary<PropertyDescription, double> CachedDatasetColumnWidths
        {
            get
            {
                if (_cachedDatasetColumnWidths == null)
                {
                    _cachedDatasetColumnWidths = new Dictionary<PropertyDescription, double>();
                    UpdateColumnWidths(_datasetGridSource, _cachedDatasetColumnWidths);
                }

                return _cachedDatasetColumnWidths;
            }
        }

        private Dictionary<PropertyDescription, double> CachedStatisticColumnWidths
        {
            get
            {
                if (_cachedStatisticColumnWidths == null)
                {
                    _cachedStatisticColumnWidths = new Dictionary<PropertyDescription, double>();
                    UpdateColumnWidths(_statisticsGridSource, _cachedStatisticColumnWidths);
                }

                return _cachedStatisticColumnWidths;
            }
        }

        public int FirstPageWithStatistics
        {
            get
            {
                if (!_isPageCountValid)
                {
                    Repaginate();
                }
                return _firstPageWithStatistics;
            }
        }

        private const double MIN_COLUMN_WIDTH = 20.0;

        private Typeface Font;
        private int _FontSize;

        public int FontSize
        {
            get { return _FontSize; }
            set
            {
                // Skipping equal values keeps a repeated assignment from throwing away the
                // measured widths.
                if (_FontSize == value)
                {
                    return;
                }
                _FontSize = value;
                _isPageCountValid = false;
                // Column widths were measured at the old font size, so both caches must be rebuilt
                // on next use.
                _cachedDatasetColumnWidths = null;
                _cachedStatisticColumnWidths = null;
            }
        }

        private GlyphTypeface TypeFace;

        private double rowHeight = 10;
        /// <summary>
        /// Number of pages in the document.
        /// </summary>
        public override int PageCount
        {
            get
            {
                if (!_isPageCountValid)
                {
                    Repaginate();
                }

                return _pageViewModels.Count;
            }
        }

        public override bool IsPageCountValid
        {
            get { return _isPageCountValid; }
        }

        private bool _isPageCountValid;
        private double _columnMargin;

        /// <summary>
        /// Gap placed before every side-by-side grid copy after the first; also used in
        /// CalMaxColumns, so changing it forces repagination.
        /// </summary>
        public double ColumnMargin
        {
            get { return _columnMargin; }
            set
            {
                if (_columnMargin == value)
                {
                    return;
                }
                _columnMargin = value;
                _isPageCountValid = false;
            }
        }

        private void Repaginate()
        {
            // A fresh template makes sure no visibilities or grids are left over from an earlier
            // pagination.
            _template = CreatePrintTemplate();
			_template.FooterText.Text = LORRIRIA.Properties.Resources.testRunResults;

			_pageViewModels.Clear();

			_datasetStartIndices = new List<int>();
			_statsStartIndices = new List<int>();
			_firstPageWithStatistics = 0;
			

			// Must run before the page loop, because totalGrids, the rows-per-page sizes and the
			// side-by-side counts all come from these calls.
			InitializeGridSizes(_datasetGridSource, _datasetStartIndices, CachedDatasetColumnWidths,
								_template.DatasetGridPanel, out _datasetColumnsPerPage, out _datasetGridRowHeight);

			InitializeGridSizes(_statisticsGridSource, _statsStartIndices, CachedStatisticColumnWidths,
								_template.StatisticsGridPanel, out _statsColumnsPerPage, out _statsGridRowHeight);
			
			var noStatistics = _statisticsGridSource.DataObject.Count == 0 || _statsStartIndices.Count == 0; // no rows, or no statistics to put in columns
			var hasCommented = false;
			var hasStatistics = false;
			var done = false;

			// datasetOn and statsOn are the first unplaced row of each grid at the start of a
			// vertical band. datasetsH and statsRow advance within one horizontal page and are
			// reset from them on each horizontal page. statsV counts vertical bands.
			int datasetOn = 0, statsOn = 0, datasetsH = 0, statsRow = 0, statsV = 0;
			GridDataSource<DatasetSummaryVM> datasetGridSource = new GridDataSource<DatasetSummaryVM>();
			GridDataSource<StatisticsGridRow> statsGridSource = new GridDataSource<StatisticsGridRow>();

			string secureSignature = string.Empty;
			string secureReason = string.Empty;

			while (!done)
			{
				//Page going top to bottom.
				statsV++;

				// Every band starts with all optional sections collapsed; each band then turns on
				// only what it actually places.
				_template.SummaryPanel.Visibility = Visibility.Collapsed;
				_template.SecureFooter.Visibility = Visibility.Collapsed;
				_template.DatasetHeader.Visibility = Visibility.Collapsed;
				_template.DatasetGridPanel.Visibility = Visibility.Collapsed;
				_template.StatHeader.Visibility = Visibility.Collapsed;
				_template.StatisticsGridPanel.Visibility = Visibility.Collapsed;

                secureSignature = string.Empty;
                secureReason = string.Empty;

				// Only the first band carries the summary, and with it the signature footer when
				// Secure is enabled.
				if (statsV == 1)
				{
					_template.SummaryPanel.Visibility = Visibility.Visible;

					if (Secure.IsEnabled)
					{
						_template.CreatedByLabel.Visibility =
							_template.CreatedByValue.Visibility =
							_template.LastModifiedLabel.Visibility =
							_template.LastModifiedValue.Visibility = Visibility.Visible;

                        _template.SecureFooter.Visibility = Visibility.Visible;

						if (Report.SignedUser != null)
						{
							var signature = Report.SignedUser;

							// The chosen resource depends on whether the signer accepted the
							// changes; both receive first name, last name, user name and sign time
							// in that order.
							secureSignature = string.Format(
								signature.ChangesAccepted
									? LORRIRIA.Properties.Resources.ElectronicSignatureAcceptedText
									: LORRIRIA.Properties.Resources.ElectronicSignatureRejectedText, signature.FirstName,
								signature.LastName, signature.UserName, signature.SignTime);

							secureReason = string.Format(LORRIRIA.Properties.Resources.ElectronicSignatureMeaningFormat,
													 signature.Comment);
                            _template.txtReason.Visibility = Visibility.Visible;
                        }
						else
						{
							secureSignature = LORRIRIA.Properties.Resources.ReportNotSigned;
                            _template.txtReason.Visibility = Visibility.Collapsed;
                        }
					}
					else
					{
                        _template.SecureFooter.Visibility = Visibility.Collapsed;
					}

					// Forces a layout pass so the next bounds check measures the template with the
					// summary and footer in place.
					_template.UpdateLayout();
				}

				bool plainPage = statsV > 1 && hasCommented; // neither the summary's page nor the one that first heads the datasets
				// The dataset header must fit below the summary before any grid goes on the page.
				// If it does not fit, the summary page is emitted alone and the header is tried
				// again on the next band.
				if (!hasCommented)
				{
					_template.DatasetHeader.Visibility = Visibility.Visible;

					if (!(hasCommented = CheckBounds()))
					{
						_template.DatasetHeader.Visibility = Visibility.Collapsed;
						AddPageUsingCurrentTemplate(statsV, 1, false, datasetGridSource, statsGridSource, secureSignature, secureReason);
						continue;
					}
				}

				// Number of horizontal pages per band: the wider of the two grids decides it, and
				// a grid with fewer groups simply leaves later horizontal pages empty.
				var totalGrids = Math.Max(_datasetStartIndices.Count, _statsStartIndices.Count);
				bool isMultipleColumns = false;
				
				//Page going left to right.
                int datasetRowsPerColumn = 0;
                int statsRowsPerColumn = 0;
				for (var statsH = 1; statsH <= totalGrids; statsH++)
				{
					_template.DatasetGridPanel.Children.Clear();
					_template.StatisticsGridPanel.Children.Clear();

					datasetGridSource = new GridDataSource<DatasetSummaryVM>();
					statsGridSource = new GridDataSource<StatisticsGridRow>();

					// Hidden, unlike Collapsed, still takes up layout space. Later horizontal
					// pages therefore put their grids at the same height as the first page of the
					// band, and rows line up across pages. Only sections that were shown become
					// Hidden.
					if (statsH > 1)
					{
						_template.SecureFooter.Visibility = Visibility.Collapsed;
						if (_template.SummaryPanel.Visibility == Visibility.Visible) _template.SummaryPanel.Visibility = Visibility.Hidden;
						if (_template.DatasetHeader.Visibility == Visibility.Visible) _template.DatasetHeader.Visibility = Visibility.Hidden;
						if (_template.StatHeader.Visibility == Visibility.Visible) _template.StatHeader.Visibility = Visibility.Hidden;
					}

                    // Check to see if we have datasets to print.
                    if (_datasetGridSource.DataObject.Count == 0) // We have no datasets. So they all fit.
                    {
                        _template.DatasetGridPanel.Visibility = Visibility.Visible;
                        datasetGridSource.ColumnStartIndex = 0;
                        datasetGridSource.ColumnCount = _datasetGridSource.Properties.Count;
                    }
                    else if (datasetOn < _datasetGridSource.DataObject.Count && statsH - 1 < _datasetStartIndices.Count)
                    {
                        isMultipleColumns = _datasetStartIndices.Count > 1;
						// Every horizontal page in a band restarts at the band's first row, so
						// each page shows the same rows for its own column group.
						datasetsH = datasetOn;

						var startIndex = statsH - 1;
						var colStart = _datasetStartIndices[startIndex];
						var colEnd = _datasetGridSource.Properties.Count;
						if (startIndex + 1 < _datasetStartIndices.Count) colEnd = _datasetStartIndices[startIndex + 1];

                        datasetGridSource.ColumnStartIndex = colStart;
                        datasetGridSource.ColumnCount = colEnd - colStart;

                        _template.DatasetGridPanel.Visibility = Visibility.Visible;
						GridView view;
						// A header-only sample grid, so the template's desired height includes the
						// grid heading before rows are counted.
						var listView = CreateListView(out view);

						_template.DatasetGridPanel.Children.Add(listView);

						GridSetColumns(view, _datasetGridSource.ReoccurringProperties, CachedDatasetColumnWidths);
						_template.UpdateLayout();

						// Rows fit into the height the template leaves free. For example, a 1056
						// page with a 600 template and a 19 row height gives (1056 - 600) / 19 =
						// 24 rows.
						var maxRowsInPanelFit = (int)((PageSize.Height - _template.DesiredSize.Height) / _datasetGridRowHeight);

						// Not even one row fits, so the page is emitted with the grid collapsed
						// and the loop moves on to the next horizontal page.
						if (maxRowsInPanelFit < 1)
						{
							_template.DatasetGridPanel.Visibility = Visibility.Collapsed;
							AddPageUsingCurrentTemplate(statsV, statsH, false, datasetGridSource, statsGridSource, secureSignature, secureReason);
							continue;
						}

						_template.DatasetGridPanel.Children.Clear();

						// Each pass cuts the next slice of rows for one side-by-side copy. With 45
						// rows, 20 fitting and two copies, the slices are rows 0–20 and 20–40, and
						// the next band starts with min(20, 5) = 5 rows.
						for (var j = 0; j < _datasetColumnsPerPage; j++)
						{
							if (datasetsH > _datasetGridSource.DataObject.Count - 1)
							{
								break;
							}
							listView = CreateListView(out view);
							_template.DatasetGridPanel.Children.Add(listView);
							GridSetColumns(view, _datasetGridSource.ReoccurringProperties, CachedDatasetColumnWidths);

							//assume full page of rows
							int rowsInPage = Math.Min(maxRowsInPanelFit, _datasetGridSource.DataObject.Count - datasetsH);

							// After the first slice, later slices in the band reuse its row count
							// so that side-by-side copies and horizontal pages stay the same
							// length.
							if (datasetRowsPerColumn > 0) rowsInPage = datasetRowsPerColumn;

							int end = datasetsH + rowsInPage;

							// Holds only the row range that goes on the page; the page's grid
							// reads its items from this range.
							var innerSource = new NotifyingFakeList<DatasetSummaryVM>(_datasetGridSource.DataObject, datasetsH, end);
							datasetsH = end;
							datasetGridSource.ItemsSources.Add(innerSource);
							listView.ItemsSource = innerSource;

							datasetRowsPerColumn = rowsInPage; 
						}
					}
					else
					{
						// Past the last dataset row or past this grid's column groups, the panel
						// keeps its space but shows nothing.
						if (_template.DatasetGridPanel.Visibility == Visibility.Visible) _template.DatasetGridPanel.Visibility = Visibility.Hidden;
					}

					// With no statistics, the statistics header and empty panel appear only on the
					// page where the datasets run out.
					if (noStatistics)
					{
						done = datasetsH >= _datasetGridSource.DataObject.Count; // the datasets' rows go on over the pages they need first
						_template.StatHeader.Visibility = done ? Visibility.Visible : Visibility.Collapsed;
						_template.StatisticsGridPanel.Visibility = done ? Visibility.Visible : Visibility.Collapsed;
						statsGridSource.ColumnStartIndex = 0;
						statsGridSource.ColumnCount = _statisticsGridSource.Properties.Count;
					}
					else if (statsOn < _statisticsGridSource.DataObject.Count && statsH - 1 < _statsStartIndices.Count)
					{
						isMultipleColumns |= _statsStartIndices.Count > 1;
						// Like the datasets, each horizontal page restarts at the band's first
						// statistics row.
						statsRow = statsOn;

						_template.StatisticsGridPanel.Visibility = Visibility.Visible;

						if (!hasStatistics)
						{
							_template.StatHeader.Visibility = Visibility.Visible;
						}

						GridView view;
						var listView = CreateListView(out view);
						_template.StatisticsGridPanel.Children.Add(listView);

						GridSetColumns(view, _statisticsGridSource.ReoccurringProperties, CachedStatisticColumnWidths);

						// Statistics only start on the first horizontal page of a band. If their
						// header and sample grid do not fit, or this is a later horizontal page
						// before any have started, any dataset part is emitted alone and the
						// statistics wait for the next band.
						if (!CheckBounds() || (statsH > 1 && !hasStatistics))
						{
							if (datasetGridSource.ItemsSources.Count > 0)
							{
								_template.StatHeader.Visibility = Visibility.Collapsed;
								_template.StatisticsGridPanel.Visibility = Visibility.Collapsed;
								AddPageUsingCurrentTemplate(statsV, statsH, isMultipleColumns, datasetGridSource, statsGridSource, secureSignature, secureReason);
							}
							continue;
						}

						// Counted the same way as the dataset rows, but below whatever datasets
						// this page already holds.
						var statRowsInPanelFit = (int)((PageSize.Height - _template.DesiredSize.Height) / _statsGridRowHeight);

						if (statRowsInPanelFit < 1)
						{
							if (datasetGridSource.ItemsSources.Count > 0)
							{
								_template.StatHeader.Visibility = Visibility.Collapsed;
								_template.StatisticsGridPanel.Visibility = Visibility.Collapsed;
								AddPageUsingCurrentTemplate(statsV, statsH, isMultipleColumns, datasetGridSource, statsGridSource, secureSignature, secureReason);
							}
							continue;
						}

						// From here on the statistics header stays off in later bands, and
						// statistics can continue on any horizontal page.
						hasStatistics = true;

						//Set the proper columns being loaded here.
						var startIndex = statsH - 1;
						var colStart = _statsStartIndices[startIndex];
						var colEnd = _statisticsGridSource.Properties.Count;
						if (startIndex + 1 < _statsStartIndices.Count) colEnd = _statsStartIndices[startIndex + 1];

                        statsGridSource.ColumnStartIndex = colStart;
                        statsGridSource.ColumnCount = colEnd - colStart;

						// Slices rows the same way as the dataset loop. The grids themselves are
						// built later in GetPage from these ranges.
						for (var j = 0; j < _statsColumnsPerPage; j++)
						{
							if (statsRow > _statisticsGridSource.DataObject.Count - 1)
							{
								break;
							}

							//assume full page of rows
							int rowsInPage = Math.Min(statRowsInPanelFit, _statisticsGridSource.DataObject.Count - statsRow);

							if (statsRowsPerColumn > 0) rowsInPage = statsRowsPerColumn;

							int end = statsRow + rowsInPage;

							var source = new NotifyingFakeList<StatisticsGridRow>(_statisticsGridSource.DataObject, statsRow, end);
							statsRow = end;

							statsGridSource.ItemsSources.Add(source);

							statsRowsPerColumn = rowsInPage; 
						} 
					}

					// The first band is always emitted for its summary; later ones only when this
					// horizontal page received some rows.
					if (statsV == 1 || datasetGridSource.ItemsSources.Count > 0 ||
						statsGridSource.ItemsSources.Count > 0)
					{
						AddPageUsingCurrentTemplate(statsV,
													statsH, isMultipleColumns, datasetGridSource, statsGridSource, secureSignature, secureReason);
					}
				}

				bool datasetsStalled = plainPage && datasetsH == datasetOn; // a plain page that took none of them (margins too tall for a row) would come again
				// Both cursors move to where the last horizontal page stopped, and every
				// horizontal page stops at the same row, so the next band continues below.
				datasetOn = datasetsH;
				statsOn = statsRow;

				// Set at most once: the first band that places statistics rows records how many
				// pages exist so far.
				if (_firstPageWithStatistics < 1 && statsOn > 0)
					_firstPageWithStatistics = _pageViewModels.Count;
				if (noStatistics ? datasetsStalled : statsOn >= _statisticsGridSource.DataObject.Count) // with none, the datasets' rows end it
				{
					done = true;
				}
			}

			// Makes sure there is always at least one page to print.
			if (_pageViewModels.Count == 0)
			{
				AddPageUsingCurrentTemplate(1, 1, false, datasetGridSource, statsGridSource, secureSignature, secureReason);
			}

			// Footers are written after the loop, because the total count is only known then.
			var totalPageCount = _pageViewModels.Count;
			var page = 1;
			foreach (var vm in _pageViewModels)
			{
				vm.PageFooter = string.Format(LORRIRIA.Properties.PrintingRes.PageNumFormat, page++, totalPageCount);
			}

			// Pagination left grids and changed visibilities on the measuring template, so GetPage
			// starts from a clean one.
			_template = CreatePrintTemplate();
			_isPageCountValid = true;
		}

		private void InitializeGridSizes<T>(IGridPrintSource<T> datasource, List<int> startIndices, Dictionary<PropertyDescription, double> cachedWidths, DockPanel panel, out int columnsPerPage, out double rowHeight)
		{
			double aGridRowHeight = 0;
			int aColumnsPerPage = 0;

			// An empty grid gets no column groups, zero copies per page and zero row height, which
			// the page loop reads as nothing to lay out.
			if (datasource.DataObject.Count > 0)
			{
				var colStart = 0;
				// Each FitColumn call returns the first column that did not fit, and that column
				// starts the next group. Reaching the column count ends the loop.
				while (colStart < datasource.Properties.Count)
				{
					startIndices.Add(colStart);
					colStart = FitColumn(colStart, datasource, cachedWidths, panel, out aColumnsPerPage, out aGridRowHeight);
				}

				// Once the columns are spread over several pages, only one copy of the grid is
				// placed on a page.
				if (startIndices.Count > 1)
					aColumnsPerPage = 1;
			}

			columnsPerPage = aColumnsPerPage;
			rowHeight = aGridRowHeight;
		}

		/// <summary>
		/// Copies the current visibilities of the template into a new page view model. Sections
		/// must therefore be set visible, hidden or collapsed before this call.
		/// </summary>
		private void AddPageUsingCurrentTemplate(int verticalPage, int horizontalPage, bool isMultipleHorizontal, GridDataSource<DatasetSummaryVM> datasetSources, GridDataSource<StatisticsGridRow> statsSources, string secureSignature, string secureReason)
		{
			var viewModel = new MTStatisticsPrintViewModel(Report as MTStatisticsView);
			viewModel.VerticalPageNum = verticalPage;
			viewModel.HorizontalPageNum = horizontalPage;
			viewModel.SummaryVisibility = _template.SummaryPanel.Visibility;
			viewModel.DatasetsHeaderVisibility = _template.DatasetHeader.Visibility;
			viewModel.DatasetsVisibility = _template.DatasetGridPanel.Visibility;
			viewModel.StatisticsHeaderVisibility = _template.StatHeader.Visibility;
			viewModel.StatisticsVisibility = _template.StatisticsGridPanel.Visibility;
			viewModel.SecureSignatureVisibility = _template.SecureFooter.Visibility;
			viewModel.SecureReasonVisibility = _template.txtReason.Visibility;

			viewModel.DatasetGridSources = datasetSources;
			viewModel.StatisticsGridSources = statsSources;
			viewModel.IsMultipleHorizontal = isMultipleHorizontal;

			viewModel.SecureSignature = secureSignature;
            viewModel.SecureReason = secureReason;

			_pageViewModels.Add(viewModel);
		}

        /// <summary>
        /// Determines if the template fits on the page.
        /// </summary>
        /// <returns>True if everything fits, false if not.</returns>
        private bool CheckBounds()
        {
            // DesiredSize is only current after a layout pass. Only the height is checked, because
            // width is handled by the column groups.
            _template.UpdateLayout();
            var requested = _template.DesiredSize;
            var max = PageSize;
            
            return requested.Height <= max.Height;
        }

        private StatisticsPrintTemplate CreatePrintTemplate()
        {
            var printTemplate = new StatisticsPrintTemplate();

            printTemplate.Padding = Padding;

            // Measuring and arranging at the page size gives the panels layout slots, and
            // FitColumn reads the available width from them.
            printTemplate.Measure(PageSize);
            printTemplate.Arrange(new Rect(new Point(0, 0), PageSize));

            Font = new Typeface(printTemplate.FontFamily.Source);
            // TypeFace stays null when no glyph typeface is found, and GetMaxColumnWidth then
            // measures with FormattedText instead.
            Font.TryGetGlyphTypeface(out TypeFace);
            return printTemplate;
        }

        private ListView CreateListView(out GridView view)
        {
			ListView listView = new ListView(); 
			
			listView.FontSize = FontSize; 
			
			view = new GridView(); 
			
			listView.View = view;

			// Docking left lines up several grids in a DockPanel from left to right. Hidden scroll
			// bars and no content scrolling make the desired size cover the full content.
			DockPanel.SetDock(listView, Dock.Left);
			ScrollViewer.SetVerticalScrollBarVisibility(listView, ScrollBarVisibility.Hidden);
			ScrollViewer.SetHorizontalScrollBarVisibility(listView, ScrollBarVisibility.Hidden);
			ScrollViewer.SetCanContentScroll(listView, false);
            return listView;
        }

        /// <summary>
        /// Returns the widest rendered value plus 12 of padding, but never less than
        /// MIN_COLUMN_WIDTH. Enumerable.Max throws on an empty sequence; the generic overload below
        /// returns 0 before reaching this for empty data.
        /// </summary>
        private double GetMaxColumnWidth(IEnumerable<object> strings, string format)
        {
            double max;
            if (TypeFace != null)
            {
                if (format != null)
                {
                    // A DateTime whose format contains an M in either case is formatted directly
                    // with ToString. Any other value goes through string.Format, so the format is
                    // then used as a composite format string.
                    max = strings.Max(a =>
						MeasureTextWidth((a is DateTime && format.Contains("M", StringComparison.InvariantCultureIgnoreCase) ? ((DateTime) a).ToString(format) : string.Format(format, a)), FontSize, TypeFace) + 12);
                }
                else
                {
                    max = strings.Max(a => MeasureTextWidth(a.ToString(), FontSize, TypeFace) + 12);
                }
            }
            else
            {
                if (format != null)
                {
					max = strings.Max(a => GetStringWidth(a is DateTime ? ((DateTime)a).ToString(format) : string.Format(format, a), FontSize, Font) + 12);
                }
                else
                {
                    max = strings.Max(a => GetStringWidth(a.ToString(), FontSize, Font) + 12);
                }
            }

            max = Math.Max(max, MIN_COLUMN_WIDTH);
            return max;
        }

        private double GetStringWidth(string s, double fontSize, Typeface typeface)
        {
            // Text is shaped with the current thread culture and its reading direction, so widths
            // match how values are displayed.
            FormattedText ft = new FormattedText(s, Thread.CurrentThread.CurrentCulture,
                    Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
                    typeface, fontSize, Brushes.Black);

            return ft.Width;
        }

        private double GetStringHeight(string s, double fontSize, Typeface typeface)
        {
            FormattedText ft = new FormattedText(s, Thread.CurrentThread.CurrentCulture,
                    Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
                    typeface, fontSize, Brushes.Black);

            return ft.Height;
        }

        /// <summary>
        /// Adds up the glyph advance widths, which are in em units, and scales by the font size;
        /// characters without a glyph add nothing. For example, three glyphs of 0.5 em at size 12
        /// give 1.5 × 12 = 18.
        /// </summary>
        public static double MeasureTextWidth(string s, double emSize, GlyphTypeface glyphTypeface)
        {
            double width = 0;

            for (int k = 0; k < s.Length; k++)
            {//loop to each character in string
                char character = s[k];
                ushort glyphIndex;
                if (glyphTypeface.CharacterToGlyphMap.TryGetValue((int)character, out glyphIndex))
                {
                    double w = glyphTypeface.AdvanceWidths[glyphIndex];
                    width += w;
                }
            }
            return width * emSize;
        }

        /// <summary>
        /// pageNumber is a zero-based index into the page view models; the List indexer throws for
        /// a value outside them.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            if (!_isPageCountValid)
            {
                Repaginate();
            }

            var page = _template;
            var model = _pageViewModels[pageNumber];

            page.DatasetGridPanel.Children.Clear();
            page.StatisticsGridPanel.Children.Clear();
            // The page view model drives the template's bindings, such as visibilities, signature
            // text and footer.
            page.DataContext = model;
            
            if (model.DatasetsVisibility == Visibility.Visible)
            {
                AddGridsToPanel(page.DatasetGridPanel, model.DatasetGridSources, _datasetGridSource, CachedDatasetColumnWidths);
            }

            if (model.StatisticsVisibility == Visibility.Visible)
            {
                AddGridsToPanel(page.StatisticsGridPanel, model.StatisticsGridSources, _statisticsGridSource, CachedStatisticColumnWidths);
            }

            page.UpdateLayout();

            return new DocumentPage(page, PageSize, new Rect(), new Rect(new Point(), PageSize));
        }

        /// <summary>
        /// Builds one ListView per row slice of the page. Each has the repeated leading columns
        /// followed by the page's own column group, so repeated columns appear in every copy.
        /// </summary>
        private void AddGridsToPanel<T>(DockPanel panel, GridDataSource<T> gridSources, IGridPrintSource<T> datasource, Dictionary<PropertyDescription, double> columnWidthCache)
        {
            //Add each sheet to pages
            foreach (var notifyingFakeList in gridSources.ItemsSources)
            {
                //Add all columns to the panel.
                var items = notifyingFakeList;
                GridView view;
                var listView = CreateListView(out view);
                // Only copies after the first get a left margin of ColumnMargin, which matches the
                // spacing CalMaxColumns planned for.
                if (gridSources.ItemsSources.IndexOf(notifyingFakeList) > 0)
                {
                    listView.Margin = new Thickness(ColumnMargin, listView.Margin.Top, listView.Margin.Right, listView.Margin.Bottom);
                }
                panel.Children.Add(listView);

                GridSetColumns(view, datasource.ReoccurringProperties, columnWidthCache);
                GridSetColumns(view, datasource.Properties.Skip(gridSources.ColumnStartIndex).Take(gridSources.ColumnCount), columnWidthCache);

                listView.ItemsSource = items;
            }
        }

        /// <summary>
        /// Measures the repeated properties and then the regular ones. Each property must appear
        /// only once across both lists, because Dictionary.Add throws on a repeated key.
        /// </summary>
        private void UpdateColumnWidths<T>(IGridPrintSource<T> datasource, Dictionary<PropertyDescription, double> columnWidthCache)
        {
            foreach (var property in
                (new List<PropertyDescription>(datasource.ReoccurringProperties.ToList()
                                               .Concat(datasource.Properties)))
                .Select(p => new Tuple<PropertyDescription, double>(p, GetMaxColumnWidth(p, datasource))).ToList())
            {
                columnWidthCache.Add(property.Item1, property.Item2);
            }
        }

        private double GetMaxColumnWidth<T>(PropertyDescription property, IGridPrintSource<T> datasource)
        {
            if (datasource.DataObject.Count == 0)
                return 0;
            IEnumerable<object> values = property.GetValues(datasource.DataObject);
            // The column is as wide as the wider of its widest value and its heading in bold plus
            // 8.
            double maxWidth = Math.Max(GetMaxColumnWidth(values, property.StringFormat),
                8 + GetStringWidth(property.Heading, (double)FontSize, new Typeface(Font.FontFamily, Font.Style,
                                                                                    FontWeights.Bold, Font.Stretch)));
            return maxWidth;
        }

        /// <summary>
        /// Fits as many columns as possible into the panel, starting at the given index.
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="dataSource"></param>
        /// <param name="widthCache"></param>
        /// <param name="panel">The panel to test to see if columns will fit</param>
        /// <param name="maxAvailableColumns">The maximum number of columns the page can fit</param>
        /// <param name="rowHeight">The height of each row</param>
        /// <returns>The index of the column which did not fit into panel</returns>
        private int FitColumn<T>(int startIndex, IGridPrintSource<T> dataSource, Dictionary<PropertyDescription, double> widthCache, DockPanel panel, out int maxAvailableColumns, out double rowHeight)
        {
            // Uses the real template panel as a scratch area, so the measured width is exactly the
            // width the grid will get there.
            panel.Children.Clear();
            GridView view;
            ListView listView = CreateListView(out view);
            panel.Children.Add(listView);

            //add one data row to properly calc line height
            var source = new NotifyingFakeList<T>(dataSource.DataObject , 0, 1);
            listView.ItemsSource = source;

            var index = startIndex;

            // The width of the panel's slot comes from the template having been measured and
            // arranged at the page size.
            Rect physicalID = LayoutInformation.GetLayoutSlot(panel);
            //add all the columns from the current index to the nth column that exceeds the maximum width
            GridSetColumns(view, dataSource.ReoccurringProperties, widthCache);
            index = CanFitColumns(listView, dataSource, widthCache, index, physicalID.Width);

            //determine the max number of columns after the grid has been created.
            maxAvailableColumns = CalMaxColumns(physicalID.Width, listView.DesiredSize.Width, ColumnMargin);

            // Not even one column beyond the repeated ones fits, so paging could never advance,
            // and the page contents are rejected.
            if (index == startIndex)
            {
                throw new ArgumentException(LORRIRIA.Properties.ExceptionsRes.UnableToFitPageContents);
            }

            // The height of the first item container becomes the row height for every later row
            // count of this grid.
            rowHeight = (listView.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).ActualHeight;
            return index;
        }

        /// <summary>
        /// Every property must already be in widthCache; a missing one makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private void GridSetColumns(GridView view, IEnumerable<PropertyDescription> descriptions, Dictionary<PropertyDescription, double> widthCache)
        {
            foreach (var desc in descriptions)
            {
                view.Columns.Add(new GridViewColumn()
                {
                    DisplayMemberBinding = new CultureAwareBinding(desc.Name)
                    {
                        StringFormat = desc.StringFormat,
                        Converter = desc.Converter,
                        ConverterParameter = desc.ConverterParameter
                    },
                    Header = desc.Heading,
                    Width = widthCache[desc]
                });
            }
        }

        /// <summary>
        /// Adds columns one at a time and redoes layout after each. It returns the index of the
        /// first column that overflows, or the column count when all of them fit.
        /// </summary>
        private int CanFitColumns<T>(ListView view, IGridPrintSource<T> dataSource, Dictionary<PropertyDescription, double> widthCache, int colStartIndex, double maxWidth)
        {
            for (int i = colStartIndex; i < dataSource.Properties.Count; ++i)
            {
                var desc = dataSource.Properties[i];

                (view.View as GridView).Columns.Add(new GridViewColumn()
                {
                    DisplayMemberBinding = new CultureAwareBinding(desc.Name)
                    {
                        StringFormat = desc.StringFormat,
                    },
                    Header = desc.Heading,
                    Width = widthCache[desc]
                });

                if (!CanFit(view, maxWidth))
                {
                    return i;
                }
            }
            return dataSource.Properties.Count;
        }

        private bool CanFit(ListView view, double maxWidth)
        {
            view.InvalidateArrange();
            view.UpdateLayout();
            // Filling the width exactly counts as not fitting.
            if (maxWidth <= view.DesiredSize.Width)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calculates the maximum columns that can fit on a page.
        /// </summary>
        /// <param name="totalWidth">The total width of the panel to test.</param>
        /// <param name="columnWidth">The total desired width of the view required to display all the columns.</param>
        /// <param name="margin">The minimum margin between the two or more panels.</param>
        /// <returns>Returns the number of columns that can fit on the page with a margin between them.</returns>
        private int CalMaxColumns(double totalWidth, double columnWidth, double margin)
        {
            // n copies need n × columnWidth + (n − 1) × margin. Adding one margin to both sides
            // gives floor((total + margin) / (width + margin)). For example, (700 + 30) / (200 +
            // 30) = 3.17, which gives 3.
            return (int)Math.Floor((totalWidth + margin) / (columnWidth + margin));
        }
        

        protected override void OnPaddingChanged()
        {
            // The column width caches are kept, because they depend only on font and data. Only
            // the row and column split is redone on next access.
            _isPageCountValid = false;
        }

        protected override void OnPageSizeChanged()
        {
            _isPageCountValid = false;
        }

        protected override void OnDispose()
        {
        }

        public override DocumentPaginator GetPreviewPaginator()
        {
            // The preview paginator is handed this paginator.
            return new MTStatisticsPreviewPaginator(this);
        }
    }
}
