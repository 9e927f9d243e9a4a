using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using VelleNix;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Properties;

namespace LORRIRIA.Exporters
{
    public sealed partial class ExcelExporter : DataExporter
    {
        private Microsoft.Office.Interop.Excel.Application app;
        private Microsoft.Office.Interop.Excel.Workbook currentWorkbook;
        private Microsoft.Office.Interop.Excel._Worksheet currentWorksheet;
        private Microsoft.Office.Interop.Excel.Range currentCells;
        private Microsoft.Office.Interop.Excel.Chart currentChart;

        #region IDataExporter

        /// <summary>
        /// Exports dataset to a new, visible Excel application
        /// </summary>
        public override void Export()
        {
            // Input and redraw are turned off during automation. The finally restores them and
            // releases COM references even when export throws. The application stays open for the
            // user.
            try
            {
                CreateApplication(true);
                ToggleAppInteractive(false);
                ExportInternal();
            }
            finally
            {
                ToggleAppInteractive(true);
                DisposeCOM();
            }
        }

        /// <summary>
        /// Exports dataset to a new, independant Excel application
        /// </summary>
        /// <param name="filePath"></param>
        public override void Save(string filePath)
        {
            // A hidden instance is used only to write the file and is always quit in the finally
            // before references are released.
            try
            {
                CreateApplication(false);
                ExportInternal();

                // Save data as document
                SaveWorkbook(filePath);
            }
            finally
            {
                CloseApplication();
                DisposeCOM();
            }
        }
        
        #endregion IDataExporter
        
        /// <summary>
        /// Creates a workbook with an appropriate number of worksheets, each named according to the specified naming function
        /// </summary>
        /// <param name="worksheetCount"></param>
        /// <param name="nameSelector"></param>
        protected override void CreateWorkbook(int worksheetCount, Func<string, string> nameSelector)
        {
            // Runs only after CreateApplication. With no application, no workbook is made.
            if (app == null)
            {
                return;
            }

            // Alerts are off so deleting worksheets raises no confirmation prompt.
            app.DisplayAlerts = false;
            currentWorkbook = app.Workbooks.Add();

            // Remove additional, unnecessary worksheets
            while (currentWorkbook.Worksheets.Count > worksheetCount)
            {
                (currentWorkbook.Worksheets[currentWorkbook.Worksheets.Count] as Worksheet).Delete();
            }

            // Multiple worksheets for multiple dataset flags (data contained within MarkerFlags) -- each flag on separate worksheets
            if (worksheetCount > 1)
            {
                Microsoft.Office.Interop.Excel._Worksheet previous = null;
                for (int i = 1; i <= worksheetCount; i++)
                {
                    // Sheets the new workbook already has are reused, and more are added when it
                    // has fewer than needed.
                    Microsoft.Office.Interop.Excel._Worksheet current = currentWorkbook.Worksheets.Count >= i ? currentWorkbook.Worksheets[i] : currentWorkbook.Worksheets.Add();
                    // The sheet receives its one-based index as a string. A single sheet receives
                    // an empty string.
                    current.Name = nameSelector(i.ToString());

                    if (previous != null)
                    {
                        // Worksheets.Add inserts before the active sheet, so each sheet is moved
                        // after the previous one to keep the order 1..n.
                        current.Move(Type.Missing, previous);
                    }

                    previous = current;
                }
            }
            else // Single worksheet
            {
                currentWorkbook.Worksheets[1].Name = nameSelector(string.Empty);
            }

            currentWorksheet = currentWorkbook.Worksheets[1];

            // Alerts come back only for a visible instance. A hidden one used for saving stays
            // silent.
            app.DisplayAlerts = app.Visible;
            app.UserControl = true;
        }

        /// <summary>
        /// Selects the worksheet for export by its index (one-based)
        /// </summary>
        /// <param name="index"></param>
        protected override void SelectWorksheet(int index)
        {
            // Resolves against the active workbook's sheets.
            currentWorksheet = app.Worksheets[index];
            currentWorksheet.Activate();
        }

        /// <summary>
        /// Populates the current worksheet's cell at the specified row and column indices (one-based) with a value
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="value"></param>
        protected override void PopulateCell(int row, int column, object value)
        {
            ((Microsoft.Office.Interop.Excel.Range)currentWorksheet.Cells[row, column]).set_Value(Type.Missing, value);
        }

        /// <summary>
        /// Annotates the current worksheet's cell at the specified row and column indices (one-based) with a specified comment
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="value"></param>
        protected override void AnnotateCell(int row, int column, string value)
        {
            ((dynamic)currentWorksheet.Cells[row, column]).AddComment(value);
        }
        
        /// <summary>
        /// Selects a range of cells of the specified size, starting at the specified cell
        /// </summary>
        /// <param name="startCell"></param>
        /// <param name="size"></param>
        protected override void SelectCellRange(Tuple<int, int> startCell, Tuple<int, int> size)
        {
            currentCells = currentWorksheet.Cells[startCell.Item1, startCell.Item2];
            // Expands from the start cell to size.Item1 rows by size.Item2 columns.
            currentCells = currentCells.Resize[size.Item1, size.Item2];
        }

        /// <summary>
        /// Inserts a row in the current worksheet at a given row index
        /// </summary>
        /// <param name="index"></param>
        protected override void InsertRow(int index)
        {
            ((dynamic)currentWorksheet.Cells[index, 1]).EntireRow.Insert(XlInsertShiftDirection.xlShiftDown, Type.Missing);
        }

        /// <summary>
        /// Selects a row in the current worksheet at a given row index
        /// </summary>
        /// <param name="index"></param>
        protected override void SelectRow(int index)
        {
            Microsoft.Office.Interop.Excel.Range row = currentWorksheet.Cells[index, 1];
            currentCells = row.EntireRow;
        }
        
        /// <summary>
        /// Merges all cells in the current cell selection
        /// </summary>
        protected override void MergeSelectedCells()
        {
            currentCells.Merge(Type.Missing);
        }

        /// <summary>
        /// Formats all cells in the current cell selection, as marker flag rows
        /// </summary>
        protected override void FormatSelectedCellsAsMarkerRow()
        {
            currentCells.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            currentCells.Font.Bold = true;

            // Interior.Color expects an OLE color value rather than a System.Drawing color.
            var grey = Color.FromArgb(204, 204, 204);
            currentCells.Interior.Color = ColorTranslator.ToOle(grey);
        }

        /// <summary>
        /// Freezes all description rows in the current worksheet
        /// </summary>
        protected override void FreezeDescriptionRows()
        {
            // The frozen row sits below the description block: its non-empty line count plus 10.
            // FreezePanes freezes everything above the selected row.
            var row = currentWorksheet[(Dataset.DataSetDescription.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length + 10) + ":" +
                (Dataset.DataSetDescription.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length + 10)].EntireRow;

            row.Select();
            // Panes are frozen only while the window is in normal view.
            if (row.Application.ActiveWindow.View == XlWindowView.xlNormalView)
            {
                row.Application.ActiveWindow.FreezePanes = true;
            }

            // Moves the selection off the whole row that was selected for freezing.
            currentWorksheet["A5"].Select();
        }

        /// <summary>
        /// Populates all cells in the current cell selection with a specified value
        /// </summary>
        /// <param name="value"></param>
        protected override void PopulateSelectedCells(object value)
        {
            currentCells.set_Value(Type.Missing, value);
        }

        /// <summary>
        /// Every style flag is applied independently, so a flag that is absent clears that style.
        /// </summary>
        protected override void SetFontStyleSelectedCells(FontStyles style)
        {
            currentCells.Font.Bold = (style & FontStyles.Bold) == FontStyles.Bold;
            currentCells.Font.Italic = (style & FontStyles.Italic) == FontStyles.Italic;
            currentCells.Font.Underline = (style & FontStyles.Underline) == FontStyles.Underline;
        }
        
        /// <summary>
        /// Sets the specified number format for all cells in the current cell selection
        /// </summary>
        /// <param name="numberFormat"></param>
        protected override void FormatSelectedCells(string numberFormat)
        {
            currentCells.NumberFormat = numberFormat;
        }

        /// <summary>
        /// Formats all cells in the current cell selection, as data column headers
        /// </summary>
        protected override void FormatSelectedCellsAsDataHeaders()
        {
            currentCells.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            currentCells.Borders[XlBordersIndex.xlEdgeBottom].Weight = XlBorderWeight.xlMedium;
            currentCells.Borders[XlBordersIndex.xlEdgeBottom].LineStyle = XlLineStyle.xlContinuous;
        }

        /// <summary>
        /// Sets the horizontal alignment of all cells in the current cell selection
        /// </summary>
        /// <param name="alignment"></param>
        protected override void SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment alignment)
        {
            XlHAlign align;

            switch (alignment)
            {
                case CellHorizontalAlignment.Center:
                    align = XlHAlign.xlHAlignCenter;
                    break;
                case CellHorizontalAlignment.Left:
                    align = XlHAlign.xlHAlignLeft;
                    break;
                case CellHorizontalAlignment.Right:
                    align = XlHAlign.xlHAlignRight;
                    break;
                // Any other value falls back to Excel's General alignment.
                default:
                    align = XlHAlign.xlHAlignGeneral;
                    break;
            }

            currentCells.HorizontalAlignment = align;
        }

        /// <summary>
        /// Expands all columns in the current worksheet to fit their content
        /// </summary>
        protected override void AutofitAllColumns()
        {
            currentWorksheet.Columns.AutoFit();
        }

        /// <summary>
        /// Moves the current cell selection by a specified direction and offset
        /// </summary>
        /// <param name="verticalOffset"></param>
        /// <param name="horizontalOffset"></param>
        protected override void ShiftSelection(int verticalOffset, int horizontalOffset)
        {
            // Keeps the size of the selection and moves it by the given rows and columns.
            currentCells = currentCells.Offset[verticalOffset, horizontalOffset];
        }

        /// <summary>
        /// Performs the necessary operations to create a chart
        /// </summary>
        protected override void CreateChart(string name)
        {
            // Adds a chart sheet placed before the current worksheet.
            currentChart = currentWorkbook.Charts.Add(currentWorksheet);
            currentChart.Name = name;
            currentChart.HasTitle = true;
            currentChart.SizeWithWindow = true;
        }

        /// <summary>
        /// Assigns all cells in the current cell selection to a standard chart source (timestamp vs readings)
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="channelCount"></param>
        /// <param name="rowCount"></param>
        protected override void AssignSelectedCellsToStandardChartSource(MTGrid grid, int channelCount, int rowCount, int predefinedColumns)
        {
            currentChart.HasTitle = true;
            currentChart.ChartTitle.Text = grid.Title;
            currentChart.ChartTitle.Font.Size = 16;

            currentChart.HasLegend = true;
            currentChart.HasDataTable = false;
            // Returns the active sheet to the data worksheet, since adding the chart activated the
            // chart sheet.
            currentWorksheet.Activate();

            currentChart.ChartType = XlChartType.xlXYScatterLines;

            Microsoft.Office.Interop.Excel.Axis xAxis1 = currentChart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
            // Excel takes a rotation in degrees here, not only the named constants. -45 slants the
            // labels downward.
            xAxis1.TickLabels.Orientation = (Microsoft.Office.Interop.Excel.XlTickLabelOrientation)(-45);
            xAxis1.TickLabels.Font.Size = 8;
            string axisFormat = Helpers.GetDateTimeFormat().Replace("/", string.Empty);
            if (grid.Children.Datasets.Any(a => a.Device.ReadingRate.Seconds < 1))
            {
                // Readings faster than one per second need tenths of a second on the axis, or
                // neighbouring points get the same label.
                axisFormat = axisFormat.Replace(" k:mm:ss", " k:mm:ss.0");
            }
            xAxis1.TickLabels.NumberFormat = axisFormat;
            xAxis1.TickLabelPosition = XlTickLabelPosition.xlTickLabelPositionLow;
            xAxis1.HasTitle = true;
            xAxis1.AxisTitle.Caption = LORRIRIA.Properties.Resources.DateAndTime;
            xAxis1.AxisTitle.Font.Size = 9;

            Microsoft.Office.Interop.Excel.Axis yAxis1 = currentChart.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
            yAxis1.TickLabels.Font.Size = 8;
            yAxis1.HasTitle = true;
            yAxis1.AxisTitle.Caption = LORRIRIA.Properties.Resources.Value;
            yAxis1.AxisTitle.Font.Size = 9;

            var visibleRows = grid.List.Where(a => a.Visibility == Visibility.Visible).ToList();
            var markers = visibleRows.OfType<MTGridMarkerRow>();
            // Last worksheet row of the data block. Data starts at row 8 (head), and each visible
            // marker row takes a worksheet row too, so 100 readings with 2 markers end at row 109.
            int rows = rowCount + 7 + markers.Count();
           
            var ranges = new List<string>();
            int head = 8, indexStart = head;
            var cellSequence = new Func<int, int, string>((c1, c2) =>
            {
                // Doubled braces leave a literal "{0}" in front of the row number, so
                // cellSequence(8, 12) gives "{0}8:{0}12", a template whose column letter is filled
                // in later. A single row (c2 <= c1) gives just "{0}8".
                string cellFormat = "{{0}}{0}";
                string cell1 = string.Format(cellFormat, c1);

                if (c2 <= c1)
                {
                    return cell1;
                }

                string cell2 = string.Format(cellFormat, c2);
                return string.Join(":", cell1, cell2);
            });

            foreach (var row in markers)
            {
                // A row's worksheet row is its position among visible rows plus the first data
                // row. Marker rows are left out of every range, so each marker splits the series
                // into separate areas.
                int index = visibleRows.IndexOf(row) + head;

                // Skips the empty range that two adjacent markers, or a marker on the first data
                // row, would produce.
                if (index != indexStart)
                {
                    string cell = cellSequence(indexStart, index - 1);
                    ranges.Add(cell);
                }

                indexStart = index + 1;
            }

            // The rows after the last marker, or all rows when there are no markers.
            if (indexStart < rows)
            {
                ranges.Add(cellSequence(indexStart, rows));
            }

            string value = string.Join(",", ranges);
            int channels = channelCount;
            // Column D holds the x values shared by every series. For example "D8:D12,D14:D109".
            string range1 = string.Format(value, "D");
            string column = string.Empty;

            int initialCols = predefinedColumns + 1;
            Microsoft.Office.Interop.Excel.SeriesCollection series = currentChart.SeriesCollection();
            // Clears whatever series Excel added on its own when the chart was created. Deleting
            // from the highest index keeps the remaining indices valid.
            foreach (var i in Enumerable.Range(0, series.Count).Reverse())
            {
                series.Item(i + 1).Delete();
            }

            currentChart.Refresh();

            // Indexed by channel number below, so there must be at least channelCount visible
            // children.
            var channelNames = grid.Children.Where(c => c.Visible == true).ToList();
            for (int chanNum = 0; chanNum < channels; chanNum++)
            {
                Series ser = series.NewSeries();
                // Channel columns start right after the predefined ones. With predefinedColumns =
                // 4, channel 0 goes in column 5, "E".
                string columnLetter = GetExcelColumnName(chanNum + initialCols);
                column = string.Format(value, columnLetter);
                // The series name joins the channel header with the value in row 5 of that
                // channel's column.
                ser.Name = (channelNames[chanNum].ChannelHeaderText + "") +
                    currentWorksheet[columnLetter + "5", Type.Missing].Value2;
                ser.Values = currentWorksheet[@column, Type.Missing];
                ser.XValues = currentWorksheet[range1, Type.Missing];
                // Refreshes after every series so each new one is drawn before the next is added.
                currentChart.Refresh();
            }
            
            currentChart.Legend.Font.Size = 9;
        }

        /// <summary>
        /// Selects the current chart context such that successive operations will be performed on it
        /// </summary>
        protected override void SelectChart()
        {
            currentChart.Activate();
        }

        /// <summary>
        /// Instantiates a new instance of the Excel Application to export the dataset(s)
        /// </summary>
        private void CreateApplication(bool isAppVisible)
        {
            // Reuses an existing instance. DisposeCOM nulls the field, so a later export starts a
            // fresh one.
            if (app != null)
            {
                return;
            }

            app = new Microsoft.Office.Interop.Excel.Application() { Visible = isAppVisible };

            app.UserControl = isAppVisible;
            app.DisplayAlerts = false;
            // Closes whatever workbooks the new instance started with, with alerts off so no save
            // prompt appears.
            foreach (Microsoft.Office.Interop.Excel.Workbook workbook in app.Workbooks)
            {
                workbook.Close();
            }

            app.DisplayAlerts = isAppVisible;
        }

        /// <summary>
        /// This instructs the Application class to quit
        /// </summary>
        private void CloseApplication()
        {
            app.Quit();
        }

        /// <summary>
        /// Toggles the current instance's interactivity such that its automated opertion doesn't affect user experience
        /// </summary>
        private void ToggleAppInteractive(bool interactive)
        {
            if (app != null)
            {
                app.Interactive = interactive;
                app.ScreenUpdating = interactive;
            }
        }

        /// <summary>
        /// Saves the current workbook at the specified location as a .xlsx file
        /// </summary>
        /// <param name="fileName"></param>
        private void SaveWorkbook(string fileName)
        {
            currentWorkbook.Saved = true;
            currentWorkbook.SaveAs(fileName, XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Releases all COM objects used in exporting the dataset
        /// </summary>
        private void DisposeCOM()
        {
            // Cell object
            if (currentCells != null)
            {
                // Children are released before their parents, and each field is nulled so a second
                // call does nothing.
                Marshal.FinalReleaseComObject(currentCells);
                currentCells = null;
            }

            // Chart object
            if (currentChart != null)
            {
                Marshal.FinalReleaseComObject(currentChart);
                currentChart = null;
            }

            // Worksheet object
            if (currentWorksheet != null)
            {
                Marshal.FinalReleaseComObject(currentWorksheet);
                currentWorksheet = null;
            }

            // Workbook object
            if (currentWorkbook != null)
            {
                Marshal.FinalReleaseComObject(currentWorkbook);
                currentWorkbook = null;
            }

            // Instance object
            if (app != null)
            {
                Marshal.FinalReleaseComObject(app);
                app = null;
            }
        }

        #region HELPERS

        /// <summary>
        /// Returns the excel column name based on the column index
        /// </summary>
        /// <param name="columnNumber"></param>
        private string GetExcelColumnName(int columnNumber)
        {
            // Bijective base-26 numbering with no zero digit. 28 gives "AB": (28-1)%26 = 1 → 'B',
            // (28-1)/26 = 1 → 'A'. 26 gives "Z". Zero or a negative number gives an empty string.
            int dividend = columnNumber;
            string columnName = String.Empty;
            int modulo;

            while (dividend > 0)
            {
                modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = (int)((dividend - modulo) / 26);
            }

            return columnName;
        }

        #endregion HELPERS
    }
}
