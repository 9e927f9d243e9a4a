using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using OfficeOpenXml;
using LORRIRIA.Exporters;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    /// <summary>
    /// Copies a report to a new Excel workbook: its readings as the OpenXml exporter writes them, and pictures of its graph.
    /// </summary>
    public class ExcelUtilities
    {
        private const double Dpi = 96;
        private readonly List<Tuple<string, int, string>> _images = new List<Tuple<string, int, string>>();
        private string _dataFile;

        public string SaveToPath { get; set; }
        public string TempPath { get; set; }
        public string FileName { get; set; }
        public double ColumnWidth { get; set; }
        public double RowHeight { get; set; }

        /// <summary>
        /// Exports the report's readings, and returns the picture file of a graph report as it is shown when the chart is wanted, or null.
        /// </summary>
        public string SaveGraphControl(bool crop, bool displayChart, MTReport report)
        {
            _dataFile = Path.Combine(TempPath, Path.GetRandomFileName() + ".xlsx");
            new OpenXmlExporter(report) { CropToSelected = crop, GenerateChart = displayChart }.Save(_dataFile);

            var element = report.Content as FrameworkElement;
            if (report.Type != ReportType.Graph || element == null || !displayChart)
                return null;

            return element.Dispatcher.Invoke(() =>
            {
                if (element.ActualWidth < 1 || element.ActualHeight < 1)
                    return null;
                var bitmap = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, Dpi, Dpi, PixelFormats.Pbgra32);
                bitmap.Render(element);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                string imageFile = Path.Combine(TempPath, Path.GetRandomFileName() + ".png");
                using (var stream = File.Create(imageFile))
                    encoder.Save(stream);
                return imageFile;
            });
        }

        /// <summary>
        /// Places a picture on the first worksheet, in the column named by its letters and <paramref name="top"/> pixels down.
        /// </summary>
        public void AddImage(string column, int top, string imageFile)
        {
            _images.Add(Tuple.Create(column, top, imageFile));
        }

        /// <summary>
        /// Saves the workbook as <see cref="FileName"/> in <see cref="SaveToPath"/> (numbered when that file exists) and opens it.
        /// </summary>
        public void SaveWorkbook()
        {
            string name = Path.GetInvalidFileNameChars().Aggregate(FileName, (current, c) => current.Replace(c, '_'));
            if (string.Equals(Path.GetExtension(name), ".xlsx", StringComparison.OrdinalIgnoreCase))
                name = Path.GetFileNameWithoutExtension(name);
            string target = Path.Combine(SaveToPath, name + ".xlsx");
            for (int n = 2; File.Exists(target); n++)
                target = Path.Combine(SaveToPath, name + " (" + n + ").xlsx");

            using (var package = new ExcelPackage(new FileInfo(_dataFile)))
            {
                var sheet = package.Workbook.Worksheets.First(a => !(a is ExcelChartsheet));
                if (ColumnWidth > 0)
                    sheet.DefaultColWidth = ColumnWidth;
                if (RowHeight > 0)
                    sheet.DefaultRowHeight = RowHeight;

                foreach (var image in _images)
                {
                    int column = image.Item1.Aggregate(0, (n, c) => n * 26 + char.ToUpperInvariant(c) - 'A' + 1) - 1;
                    double rowPixels = (RowHeight > 0 ? RowHeight : sheet.DefaultRowHeight) * Dpi / 72;
                    var picture = sheet.Drawings.AddPicture(Path.GetFileNameWithoutExtension(image.Item3), Image.FromFile(image.Item3));
                    picture.SetPosition((int)(image.Item2 / rowPixels), (int)(image.Item2 % rowPixels), column, 0);
                }

                package.SaveAs(new FileInfo(target));
            }

            try
            {
                Process.Start(target);
            }
            catch (System.ComponentModel.Win32Exception ex) when (ex.NativeErrorCode == 1155) // no program opens workbooks here; it is saved all the same
            {
            }
        }
    }
}
