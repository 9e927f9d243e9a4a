/*
 * Writes report data into an in-memory spreadsheet package and either saves it to a given path or
 * saves it to a temporary file and opens it. Export and Save each create the package, call
 * ExportInternal, save the result and dispose of the package. ExportInternal drives the protected
 * overrides, which share state through the current worksheet, cell selection and chart fields.
 * Most overrides act on whatever these fields currently hold, so a worksheet or range must be
 * selected before cells are filled or styled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using LORRIRIA.Reports.Grid;
using OfficeOpenXml;
using OfficeOpenXml.Drawing.Chart;
using OfficeOpenXml.Style;

namespace LORRIRIA.Exporters
{
    public sealed partial class OpenXmlExporter : DataExporter
    {
        #region Private Fields

        /// <summary>
        /// Created fresh by Export or Save and disposed of when they finish, so the overrides only
        /// work while one of those calls is running.
        /// </summary>
        private ExcelPackage pkg;
        private ExcelWorksheet currentWorksheet;
        private ExcelRangeBase currentCells;
        private ExcelRow currentRow;
        private ExcelChartsheet currentChart;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Generates a temporary file,
        /// populates it with data and opens it
        /// </summary>
        public override void Export()
        {
            try
            {
                // A new package is made on every call, so nothing from an earlier export carries
                // over.
                pkg = new ExcelPackage();

                ExportInternal();

                //Populate the tempFileName variable and open the file             
                string tempPath = Path.GetTempPath();
                DateTime tnow = DateTime.Now;
                // The current time in ticks makes the file name unique per call, for example
                // Drarivia_Temp_Export_File_638000000000000000.xlsx.
                string tempFileName = Path.Combine(tempPath, string.Format("Drarivia_Temp_Export_File_{0}.xlsx", tnow.Ticks));

                pkg.SaveAs(new FileInfo(tempFileName));
                // Opens the saved file with the program the system associates with the .xlsx
                // extension.
                Process.Start(tempFileName);
            }
            finally
            {
                // Runs whether or not the export succeeds, so the package is released even when
                // saving or opening fails.
                pkg.Dispose();
            }

        }

        /// <summary>
        /// Populates a workbook with data
        /// and saves it to the given path
        /// </summary>
        public override void Save(string filePath)
        {
            try
            {
                pkg = new ExcelPackage();

                ExportInternal();

                pkg.SaveAs(new FileInfo(filePath));
            }
            finally
            {
                pkg.Dispose();
            }
        }

        #endregion Public Methods


        #region Protected Methods

        protected override void CreateWorkbook(int worksheetCount, Func<string, string> nameSelector)
        {
            // With several sheets, the selector gets "1" through the sheet count and no sheet
            // becomes current, so SelectWorksheet must be called before cells are written. A
            // single sheet gets an empty string and becomes current right away.
            if (worksheetCount > 1)
            {
                for (int i = 1; i <= worksheetCount; i++)
                {
                    var wsName = nameSelector(i.ToString());
                    pkg.Workbook.Worksheets.Add(wsName);
                }
            }
            else
            {
                var Name = nameSelector(string.Empty);
                currentWorksheet = pkg.Workbook.Worksheets.Add(Name);
            }
        }

        protected override void SelectWorksheet(int index)
        {
            currentWorksheet = pkg.Workbook.Worksheets[index];
            currentWorksheet.Select();
        }

        protected override void PopulateCell(int row, int column, object value)
        {
            currentWorksheet.Cells[row, column].Value = value;
        }

        protected override void AnnotateCell(int row, int column, string value)
        {
            currentWorksheet.Cells[row, column].AddComment(value, string.Empty);
        }

        protected override void SelectCellRange(Tuple<int, int> startCell, Tuple<int, int> size)
        {
            // Size is rows then columns and is inclusive of the start cell: a start of (8, 2) with
            // size (3, 4) selects rows 8 to 10 and columns 2 to 5.
            currentCells = currentWorksheet.Cells[startCell.Item1, startCell.Item2, startCell.Item1 + size.Item1 - 1, startCell.Item2 + size.Item2 - 1];
        }

        protected override void InsertRow(int index)
        {
            currentWorksheet.InsertRow(index, 1);
        }

        protected override void SelectRow(int rowIndex)
        {
            // Spans from column 1 to the last used column of the sheet, so it depends on data
            // already being present.
            currentCells = currentWorksheet.Cells[rowIndex, 1, rowIndex, currentWorksheet.Dimension.Columns];
        }

        protected override void MergeSelectedCells()
        {
            currentRow.Merged = true;
        }

        protected override void FormatSelectedCellsAsMarkerRow()
        {
            currentCells.Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
            currentCells.Style.Font.Bold = true;

            Color color = Color.FromArgb(204, 204, 204);
            currentCells.Style.Fill.PatternType = ExcelFillStyle.Solid;
            currentCells.Style.Fill.BackgroundColor.SetColor(color);
        }

        protected override void FreezeDescriptionRows()
        {
            // Freezing at row 8, column 1 keeps rows 1 to 7 in view while scrolling and freezes no
            // columns.
            currentWorksheet.View.FreezePanes(8, 1);
        }

        protected override void SetFontStyleSelectedCells(FontStyles style)
        {
            // Each flag is set or cleared independently, so a style without Bold turns bold off
            // even on cells formatted as a marker row. For example, Bold | Italic gives bold and
            // italic with no underline.
            currentCells.Style.Font.Bold = (style & FontStyles.Bold) == FontStyles.Bold;
            currentCells.Style.Font.Italic = (style & FontStyles.Italic) == FontStyles.Italic;
            currentCells.Style.Font.UnderLine = (style & FontStyles.Underline) == FontStyles.Underline;
        }

        protected override void FormatSelectedCells(string numberFormat)
        {
            currentCells.Style.Numberformat.Format = numberFormat;
        }

        protected override void FormatSelectedCellsAsDataHeaders()
        {
            currentCells.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            currentCells.Style.Border.Bottom.Style = ExcelBorderStyle.Medium;
        }

        protected override void SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment alignment)
        {
            ExcelHorizontalAlignment horzAlignment;
            switch (alignment)
            {
                case CellHorizontalAlignment.Center:
                    horzAlignment = ExcelHorizontalAlignment.Center;
                    break;
                case CellHorizontalAlignment.Left:
                    horzAlignment = ExcelHorizontalAlignment.Left;
                    break;
                case CellHorizontalAlignment.Right:
                    horzAlignment = ExcelHorizontalAlignment.Right;
                    break;
                // Any value not listed falls back to General, the spreadsheet's default alignment.
                default:
                    horzAlignment = ExcelHorizontalAlignment.General;
                    break;
            }
            currentCells.Style.HorizontalAlignment = horzAlignment;
        }

        protected override void AutofitAllColumns()
        {
            // Column widths are measured from rows 1 to 100 only, across every used column.
            currentWorksheet.Cells[1, 1, 100, currentWorksheet.Dimension.Columns].AutoFitColumns();
        }

        protected override void PopulateSelectedCells(object value)
        {
            currentCells.Value = value;
        }

        protected override void ShiftSelection(int verticalOffset, int horizontalOffset)
        {
            // Offset moves the selection while keeping its size.
            currentCells = currentCells.Offset(verticalOffset, horizontalOffset);
        }

        protected override void CreateChart(string name)
        {
            currentChart = pkg.Workbook.Worksheets.AddChart(name, eChartType.XYScatterLines);

            // Places the new chart sheet in front of the current worksheet, which must already be
            // set.
            pkg.Workbook.Worksheets.MoveBefore(name, currentWorksheet.Name);
        }

        protected override void AssignSelectedCellsToStandardChartSource(MTGrid grid, int channelCount,
            int rowCount, int predefinedColumns)
        {
            ExcelChart chart = currentChart.Chart;
            string fontFamily = "Segoe UI";
            Font axisTitleFont = new Font(fontFamily, 9, FontStyle.Bold);
            // Colons are escaped with a backslash so the date-time pattern is read literally in
            // the axis number format.
            string format = Helpers.GetDateTimeFormat().Replace(":", @"\:");

            chart.Title.Text = grid.Title;
            chart.Title.Font.SetFromFont(new Font(fontFamily, 16, FontStyle.Bold));

            chart.XAxis.Font.Size = 8;
            chart.XAxis.Format = format;
            chart.XAxis.TickLabelPosition = eTickLabelPosition.Low;
            chart.XAxis.Title.Text = Properties.Resources.DateAndTime;
            chart.XAxis.Title.Font.SetFromFont(axisTitleFont);
            chart.XAxis.MajorTickMark = eAxisTickMark.Out;
            chart.XAxis.MinorTickMark = eAxisTickMark.None;

            chart.YAxis.Font.Size = 8;
            chart.YAxis.Title.Text = Properties.Resources.Value;
            chart.YAxis.Title.Font.SetFromFont(axisTitleFont);
            chart.YAxis.MajorTickMark = eAxisTickMark.Out;
            chart.YAxis.MinorTickMark = eAxisTickMark.None;

            // Channel columns start right after the predefined columns. With predefinedColumns of
            // 2 and channelCount of 3, the series use columns 3, 4 and 5.
            int c = predefinedColumns;
            // Only visible children are listed, and each channel index reads from this list, so it
            // needs at least channelCount entries.
            var shown = grid.Children.Where(v => v.Visible).ToList();
            for (int i = 0; i < channelCount; i++)
            {
                //For each channel add a series to be charted
                c += 1;

                //Get the yRange based on rows pushed and column in loop
                ExcelRange yRange = currentWorksheet.Cells[
                    8,
                    c,
                    currentWorksheet.Dimension.Rows,
                    c];

                //Get the xRange - Time always in the second column
                ExcelRange xRange = currentWorksheet.Cells[
                    8,
                    2,
                    currentWorksheet.Dimension.Rows,
                    2];

                // Data rows run from row 8 to the last used row. The X values always come from
                // column 2, and each series name joins the channel header text with the value in
                // row 7 of that column.
                chart.Series.Add(yRange, xRange).Header =
                    shown[i].ChannelHeaderText + " - " + currentWorksheet.Cells[7, c].Value;
            }

            chart.Legend.Font.Size = 9;

            // Edits the first c:valAx element of the chart XML by text replacement, switching the
            // date1904 and roundedCorners values from 0 to 1 wherever they appear inside it.
            XmlNode chartNode = chart.ChartXml.DocumentElement.GetElementsByTagName("c:valAx")[0];
            chartNode.InnerXml = chartNode.InnerXml.Replace("c:date1904 val=\"0\"", "c:date1904 val=\"1\"");
            chartNode.InnerXml = chartNode.InnerXml.Replace("c:roundedCorners val=\"0\"", "c:roundedCorners val=\"1\"");
        }

        protected override void SelectChart()
        {
            currentChart.Select();
        }
        #endregion Protected Methods
    }
}
