using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;

namespace LORRIRIA.Exporters
{
    /// <summary>
    /// The horizontal alignment of spreadsheet cells.
    /// </summary>
    public enum CellHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right
    }

    /// <summary>
    /// The font styles of spreadsheet cells; these are flags.
    /// </summary>
    [Flags]
    public enum FontStyles
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4
    }

    /// <summary>
    /// Writes the visible channels of a report to a spreadsheet: a description block, then one row per time
    /// (number, date and time, one column per channel), over as many worksheets as the row limit needs.
    /// </summary>
    public abstract class DataExporter
    {
        /// <summary>The row of the channel names.</summary>
        protected const int ChannelRow = 6;
        /// <summary>The row of the column headers.</summary>
        protected const int HeaderRow = 7;
        /// <summary>The row of the first reading.</summary>
        protected const int FirstDataRow = 8;
        /// <summary>The columns before the channels: the reading number and its date and time.</summary>
        protected const int PredefinedColumns = 2;
        /// <summary>The number format of the date and time column: the program's date-time format, its AM/PM as Excel writes it.</summary>
        protected static string DateTimeFormat
        {
            get { return Helpers.GetDateTimeFormat().Replace("tt", "AM/PM"); }
        }

        private const string ChartName = "Chart";
        private const int MaxWorksheetNameLength = 31;

        protected DataExporter(MTReport report)
        {
            Report = report;
            MaxRowsPerWorksheet = 1048576 - FirstDataRow + 1;
        }

        public MTReport Report { get; private set; }

        /// <summary>The number of readings on one worksheet; more go on further worksheets.</summary>
        public int MaxRowsPerWorksheet { get; set; }

        /// <summary>Whether a chart of the readings is added (for data tables).</summary>
        public bool GenerateChart { get; set; }

        /// <summary>Whether only the readings within the report's selected time range are exported.</summary>
        public bool CropToSelected { get; set; }

        /// <summary>The first dataset of the report.</summary>
        protected Dataset Dataset
        {
            get { return Report.Children.Datasets.FirstOrDefault(); }
        }

        /// <summary>Exports the report and shows the result.</summary>
        public abstract void Export();

        /// <summary>Exports the report to a file.</summary>
        public abstract void Save(string filePath);

        protected abstract void CreateWorkbook(int worksheetCount, Func<string, string> nameSelector);
        protected abstract void SelectWorksheet(int index);
        protected abstract void PopulateCell(int row, int column, object value);
        protected abstract void AnnotateCell(int row, int column, string value);
        protected abstract void SelectCellRange(Tuple<int, int> startCell, Tuple<int, int> size);
        protected abstract void InsertRow(int index);
        protected abstract void SelectRow(int index);
        protected abstract void MergeSelectedCells();
        protected abstract void FormatSelectedCellsAsMarkerRow();
        protected abstract void FreezeDescriptionRows();
        protected abstract void PopulateSelectedCells(object value);
        protected abstract void SetFontStyleSelectedCells(FontStyles style);
        protected abstract void FormatSelectedCells(string numberFormat);
        protected abstract void FormatSelectedCellsAsDataHeaders();
        protected abstract void SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment alignment);
        protected abstract void AutofitAllColumns();
        protected abstract void ShiftSelection(int verticalOffset, int horizontalOffset);
        protected abstract void CreateChart(string name);
        protected abstract void AssignSelectedCellsToStandardChartSource(MTGrid grid, int channelCount, int rowCount, int predefinedColumns);
        protected abstract void SelectChart();

        /// <summary>
        /// Writes the report through the operations of the derived exporter.
        /// </summary>
        protected void ExportInternal()
        {
            var channels = Report.Children.Where(c => c.Visible).ToList();
            var readings = channels.Select(ReadingsByTime).ToList();
            var times = readings.SelectMany(r => r.Keys).Distinct().OrderBy(t => t).ToList();

            var range = Report.Children.DateRangeVM;
            if (CropToSelected && range.Visible)
            {
                long start = range.StartDate.ToUniversalTime().Ticks, end = range.EndDate.ToUniversalTime().Ticks;
                times = times.Where(t => t >= start && t <= end).ToList();
            }

            int rowsPerSheet = Math.Max(1, MaxRowsPerWorksheet);
            int worksheetCount = Math.Max(1, (times.Count + rowsPerSheet - 1) / rowsPerSheet);
            CreateWorkbook(worksheetCount, WorksheetName);

            for (int sheet = 0; sheet < worksheetCount; sheet++)
            {
                var sheetTimes = times.Skip(sheet * rowsPerSheet).Take(rowsPerSheet).ToList();
                SelectWorksheet(sheet + 1);
                WriteDescription(sheetTimes);
                WriteHeaders(channels);

                for (int r = 0; r < sheetTimes.Count; r++)
                {
                    int row = FirstDataRow + r;
                    PopulateCell(row, 1, sheet * rowsPerSheet + r + 1);
                    PopulateCell(row, 2, new DateTime(sheetTimes[r], DateTimeKind.Utc).ToLocalTime());
                    for (int c = 0; c < channels.Count; c++)
                    {
                        double value;
                        if (readings[c].TryGetValue(sheetTimes[r], out value))
                            PopulateCell(row, PredefinedColumns + 1 + c, value);
                    }
                }

                if (sheetTimes.Count > 0)
                {
                    SelectCellRange(Tuple.Create(FirstDataRow, 2), Tuple.Create(sheetTimes.Count, 1));
                    FormatSelectedCells(DateTimeFormat);
                    foreach (var channel in channels)
                    {
                        ShiftSelection(0, 1);
                        FormatSelectedCells(channel.ValueStringFormat);
                    }
                }

                AutofitAllColumns();
                FreezeDescriptionRows();
            }

            var grid = Report as MTGrid;
            if (GenerateChart && grid != null && times.Count > 0 && channels.Count > 0)
            {
                SelectWorksheet(1);
                CreateChart(ChartName);
                AssignSelectedCellsToStandardChartSource(grid, channels.Count, Math.Min(times.Count, rowsPerSheet), PredefinedColumns);
                SelectChart();
            }
        }

        /// <summary>
        /// The title, the first dataset's description and the time span of the worksheet's readings.
        /// </summary>
        private void WriteDescription(IList<long> sheetTimes)
        {
            SelectCellRange(Tuple.Create(1, 1), Tuple.Create(1, 1));
            PopulateSelectedCells(Report.Title);
            SetFontStyleSelectedCells(FontStyles.Bold);

            var dataset = Dataset;
            if (dataset != null)
                PopulateCell(2, 1, dataset.DataSetDescription);
            if (sheetTimes.Count == 0)
                return;

            PopulateCell(3, 1, Properties.StatisticsRes.StartTimeName);
            PopulateCell(3, 2, new DateTime(sheetTimes[0], DateTimeKind.Utc).ToLocalTime());
            PopulateCell(4, 1, Properties.StatisticsRes.EndTimeName);
            PopulateCell(4, 2, new DateTime(sheetTimes[sheetTimes.Count - 1], DateTimeKind.Utc).ToLocalTime());
            PopulateCell(5, 1, Properties.Resources.Readings);
            PopulateCell(5, 2, sheetTimes.Count);
            SelectCellRange(Tuple.Create(3, 2), Tuple.Create(2, 1));
            FormatSelectedCells(DateTimeFormat);
        }

        /// <summary>
        /// The channel names above the column headers: number, date and time, and each channel's unit.
        /// </summary>
        private void WriteHeaders(IList<ViewStateBase> channels)
        {
            PopulateCell(HeaderRow, 1, "#");
            PopulateCell(HeaderRow, 2, Properties.Resources.DateAndTime);
            for (int c = 0; c < channels.Count; c++)
            {
                PopulateCell(ChannelRow, PredefinedColumns + 1 + c, channels[c].ChannelHeaderText + " - " + channels[c].Title); // as the data table heads it
                PopulateCell(HeaderRow, PredefinedColumns + 1 + c, channels[c].Unit.Label);
            }

            if (channels.Count > 0)
            {
                SelectCellRange(Tuple.Create(ChannelRow, PredefinedColumns + 1), Tuple.Create(1, channels.Count));
                SetFontStyleSelectedCells(FontStyles.Bold);
                SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment.Center);
            }
            SelectCellRange(Tuple.Create(HeaderRow, 1), Tuple.Create(1, PredefinedColumns + channels.Count));
            FormatSelectedCellsAsDataHeaders();
        }

        /// <summary>
        /// The channel's readings by the UTC ticks of their times; a repeated time keeps its first reading.
        /// </summary>
        private static Dictionary<long, double> ReadingsByTime(ViewStateBase channel)
        {
            var byTime = new Dictionary<long, double>();
            int count = Math.Min(channel.Time.Count, channel.Values.Count);
            for (int i = 0; i < count; i++)
            {
                long ticks = channel.Time[i].ToUniversalTime().Ticks;
                if (!byTime.ContainsKey(ticks))
                    byTime.Add(ticks, channel.Values[i].Value);
            }
            return byTime;
        }

        /// <summary>
        /// The report title, made a valid worksheet name, followed by the worksheet's number when there are several.
        /// </summary>
        private string WorksheetName(string number)
        {
            string title = string.IsNullOrWhiteSpace(Report.Title) ? "Data" : Report.Title;
            foreach (char invalid in @"[]:*?/\")
                title = title.Replace(invalid, '_');
            string suffix = string.IsNullOrEmpty(number) ? string.Empty : " " + number;
            if (title.Length + suffix.Length > MaxWorksheetNameLength)
                title = title.Substring(0, MaxWorksheetNameLength - suffix.Length);
            string name = (title + suffix).Trim('\''); // nor may it start or end with an apostrophe
            return name.Length == 0 ? "Data" : name;
        }
    }
}
