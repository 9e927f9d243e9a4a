/*
 * Builds printable fixed documents that show a source object's title, a print stamp and sectioned
 * name/value entries in a grid. A subclass supplies the sections through GetSections.
 * AddPagesFromSource turns one source into a queue of row tuples, then fills GridLayoutTemplate
 * pages row by row, measuring after each addition and starting a new page when the printable
 * height is exceeded. Pages accumulate in _pageTemplates across calls, so several sources can be
 * added before GenerateDocument wraps each template in a FixedPage and stamps page-of-total
 * footers. Call AddPagesFromSource at least once before GenerateDocument, or the document has no
 * pages.
 */
using VelleNix;
using LORRIRIA.Properties;
using LORRIRIA.Reports.PrintTemplates;
using LORRIRIA.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

namespace LORRIRIA.Printing
{
    public abstract class GridListDocumentGenerator<T>
    {
        /// <summary>
        /// Margins in device-independent units: SectionMargin goes above each section heading, and
        /// SubsectionMargin goes above each subsection heading and above an entry flagged by
        /// isFirstEntry.
        /// </summary>
        private const int SectionMargin = 15, SubsectionMargin = 5, GridColumnSpacerWidth = 100;

        /// <summary>
        /// Captured once in the constructor, so every page from this generator shows the same
        /// printed time, even for sources added later.
        /// </summary>
        private string _creationTime;
        private Rect _printablePageArea;
        private Func<T, string> _titleSelector;

        /// <summary>
        /// Grows with each AddPagesFromSource call and is read in order by GenerateDocument; its
        /// count is the total shown in every footer.
        /// </summary>
        private List<GridLayoutTemplate> _pageTemplates;

        /// <summary>
        /// Returns a list of sections created from the source object.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <returns>A list of sections.</returns>
        protected abstract IEnumerable<IGridListSection<T>> GetSections(T source);

        /// <param name="printablePageArea">Consumable page dimensions.</param>
        /// <param name="titleSelector">A
        /// function that accepts an object from the source set, and
        /// returns a string representing the title of that object.</param>
        public GridListDocumentGenerator(Rect printablePageArea, Func<T, string> titleSelector)
        {
            // The date in the configured format, joined by Resources.SpaceCap to the system time
            // zone abbreviation.
            _creationTime = DateTime.Now.ToString(Helpers.GetDateTimeFormat()) + Resources.SpaceCap + MTTimeZone.GetSystemTimezoneAbbreviation();
            _printablePageArea = printablePageArea;
            _titleSelector = titleSelector;
            _pageTemplates = new List<GridLayoutTemplate>();
        }

        /// <summary>
        /// Adds all of the pages generated from a source object.
        /// </summary>
        public void AddPagesFromSource(T source)
        {
            // Each tuple is one grid row: Item1 is the key or a full-width element, and Item2 is
            // the value for column 2, or null when the row holds a single element.
            List<Tuple<UIElement, UIElement>> gridContent = new List<Tuple<UIElement, UIElement>>();
            List<GridListEntry> headerProperties = new List<GridListEntry>();
            IEnumerable<IGridListSection<T>> sections = GetSections(source);

            headerProperties.Add(new GridListEntry() { Name = Resources.PrintedDateColon, Value = _creationTime });
            // The printed-by row appears only when security is enabled; the printed-date row is
            // always added.
            if (Secure.IsEnabled)
            {
                headerProperties.Add(new GridListEntry() { Name = Resources.PrintedByColon, Value = Secure.CurrentUserName });
            }

            //header with title, 1 pixel underline
            {
                TextBlock title = new TextBlock()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    FontWeight = FontWeights.Bold,
                };
                // Grows relative to the default font size rather than setting an absolute size;
                // section headings use +2 instead.
                title.FontSize += 3;
                title.Text = _titleSelector(source);

                Separator titleSeparator = new Separator()
                {
                    BorderThickness = new Thickness(1),
                    BorderBrush = Brushes.Black
                };

                // Spanning columns 0 to 2 lets the title and its rule stretch across both the key
                // column and the value column.
                Grid.SetColumnSpan(title, 3);
                Grid.SetColumnSpan(titleSeparator, 3);

                gridContent.Add(new Tuple<UIElement, UIElement>(title, null));
                gridContent.Add(new Tuple<UIElement, UIElement>(titleSeparator, null));
            }
            //end header

            //header properties
            foreach (GridListEntry i in headerProperties)
            {
                TextBlock key = new TextBlock();
                TextBlock value = new TextBlock();

                key.HorizontalAlignment = value.HorizontalAlignment = HorizontalAlignment.Left;
                key.Text = i.Name;
                value.Text = i.Value;

                // Keys go in column 0 and values in column 2, the same placement used for section
                // entries below.
                Grid.SetColumn(key, 0);
                Grid.SetColumn(value, 2);

                gridContent.Add(new Tuple<UIElement, UIElement>(key, value));
            }
            //end header properties

            //info
            foreach (IGridListSection<T> i in sections)
            {
                //section heading
                TextBlock heading = new TextBlock()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    FontWeight = FontWeights.Bold,
                };
                heading.FontSize += 2;
                heading.Text = i.Heading;
                heading.Margin = new Thickness(0, SectionMargin, 0, 0);

                Grid.SetColumnSpan(heading, 3);

                gridContent.Add(new Tuple<UIElement, UIElement>(heading, null));
                //end section heading

                //subsections
                bool isFirstEntry = false;
                // isFirstEntry starts false in each section, becomes true after each subsection
                // and is cleared by a subsection heading, so the extra top margin lands only on
                // the first entry of a heading-less subsection that follows another subsection.
                foreach (GridListSubsection j in i.GetSubsections(source))
                {
                    //subsection heading
                    if (!string.IsNullOrWhiteSpace(j.Heading))
                    {
                        TextBlock subHeading = new TextBlock()
                        {
                            HorizontalAlignment = HorizontalAlignment.Left,
                            FontWeight = FontWeights.Bold,
                            Text = j.Heading,
                            Margin = new Thickness(0, SubsectionMargin, 0, 0)
                        };

                        Grid.SetColumnSpan(subHeading, 3);

                        gridContent.Add(new Tuple<UIElement, UIElement>(subHeading, null));
                        isFirstEntry = false;
                    }
                    //end subsection heading

                    //entries
                    foreach (GridListEntry k in j.Entries)
                    {
                        TextBlock key = new TextBlock();
                        TextBlock value = new TextBlock();

                        key.HorizontalAlignment = value.HorizontalAlignment = HorizontalAlignment.Left;
                        key.Text = k.Name;
                        value.Text = k.Value;

                        if (isFirstEntry)
                        {
                            isFirstEntry = false;
                            key.Margin = new Thickness(0, SubsectionMargin, 0, 0);
                            value.Margin = new Thickness(0, SubsectionMargin, 0, 0);
                        }

                        Grid.SetColumn(key, 0);
                        Grid.SetColumn(value, 2);

                        gridContent.Add(new Tuple<UIElement, UIElement>(key, value));
                    }
                    //end entries

                    isFirstEntry = true;
                }
                //end subsections
            }
            //end info

            //page generation
            do
            {
                // Each pass of the do-while builds one page from the head of the row queue.
                GridLayoutTemplate page = new GridLayoutTemplate();
                page.MainPanel.HorizontalAlignment = HorizontalAlignment.Stretch;

                // Makes the main grid a shared-size scope, so any SharedSizeGroup columns inside
                // it line up across rows.
                Grid.SetIsSharedSizeScope(page.MainPanel, true);
                int addedRows = 0;
                // A fresh template reports a desired height of 0 until it is measured, so the
                // first row always enters. After a row is rejected, the height stays above the
                // limit, which ends the loop and leaves that row queued for the next page.
                while (page.DesiredSize.Height < _printablePageArea.Size.Height && gridContent.Count > 0)
                {
                    Tuple<UIElement, UIElement> desiredContent = gridContent.First();
                    UIElement first = desiredContent.Item1, second = desiredContent.Item2;
                    // Each element pair gets its own Auto-height row, so the grid's height follows
                    // its content.
                    page.MainPanel.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    int currentRow = page.MainPanel.RowDefinitions.Count - 1;

                    Grid.SetRow(first, currentRow);
                    page.MainPanel.Children.Add(first);

                    if (second != null)
                    {
                        Grid.SetRow(second, currentRow);
                        page.MainPanel.Children.Add(second);
                    }

                    // Measuring with unbounded size gives the content's natural height, which is
                    // then compared against the printable height.
                    page.UpdateLayout();
                    page.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                    // Overflow rolls the row back only when the page already has rows; a single
                    // row taller than the page is kept, so the queue still shrinks. Example: limit
                    // 1000, page at 980, new row pushes it to 1005, so the row is removed and
                    // stays at the head of gridContent.
                    if (page.DesiredSize.Height > _printablePageArea.Size.Height && addedRows > 0)
                    {
                        page.MainPanel.Children.Remove(first);
                        page.MainPanel.Children.Remove(second);
                        page.MainPanel.RowDefinitions.RemoveAt(currentRow);
                    }
                    else
                    {
                        // Accepted rows leave the queue; the outer loop repeats until the queue is
                        // empty.
                        gridContent.RemoveAt(0);
                        addedRows++;
                    }
                }

                _pageTemplates.Add(page);
            }
            while (gridContent.Count > 0);
            //end page generation
        }

        /// <summary>
        /// Gets the entire document, including all pages generated.
        /// </summary>
        /// <returns>The generated document.</returns>
        public FixedDocument GenerateDocument()
        {
            FixedDocument doc = new FixedDocument();
            // Every page is sized to the printable area rather than the full sheet.
            doc.DocumentPaginator.PageSize = _printablePageArea.Size;
            int totalNumPages = _pageTemplates.Count;
            int pageCounter = 1;

            foreach (GridLayoutTemplate i in _pageTemplates)
            {
                FixedPage page = new FixedPage();
                page.Width = _printablePageArea.Size.Width;

                page.Children.Add(i);
                // Measuring and arranging the FixedPage makes ActualWidth and ActualHeight
                // available, and the template is then pinned to that size so it fills the page.
                page.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                page.Arrange(_printablePageArea);
                i.Width = page.ActualWidth;
                i.Height = page.ActualHeight;

                PageContent doc_page = new PageContent();
                doc_page.Width = _printablePageArea.Size.Width;
                ((IAddChild)doc_page).AddChild(page);
                doc.Pages.Add(doc_page);

                // The footer shows page n of the total across all added sources; for example, the
                // second of three templates gets 2 and 3. The counter increments after formatting.
                i.FooterText.Text = string.Format(PrintingRes.PageNumFormat, pageCounter++, totalNumPages);

                // Lays out again so the footer text set after the earlier measure is reflected on
                // the page.
                i.UpdateLayout();
            }

            return doc;
        }
    }

    /// <summary>
    /// One group of entries inside a section. A null, empty or whitespace Heading means no
    /// subheading row is emitted, and the entries follow directly.
    /// </summary>
    public class GridListSubsection
    {
        public string Heading { get; set; }
        public IEnumerable<GridListEntry> Entries { get; set; }
    }
}
