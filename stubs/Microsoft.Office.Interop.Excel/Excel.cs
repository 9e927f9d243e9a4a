// Stand-in for Microsoft Office's Excel automation interop: the object model that the program drives.
// Excel cannot be started here, so creating the application fails as it does where Excel is not installed.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Keeps an in-memory imitation of Excel's object model: collections and indexers create
    /// objects on first use and store them, while save, layout and formatting calls only record
    /// values or do nothing.
    /// </summary>
    public enum XlInsertShiftDirection { xlShiftToRight = -4161, xlShiftDown = -4121 }
    public enum XlHAlign { xlHAlignGeneral = 1, xlHAlignCenter = -4108, xlHAlignLeft = -4131, xlHAlignRight = -4152 }
    public enum XlWindowView { xlNormalView = 1, xlPageBreakPreview = 2, xlPageLayoutView = 3 }
    public enum XlBordersIndex { xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10 }
    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlMedium = -4138, xlThick = 4 }
    public enum XlLineStyle { xlContinuous = 1, xlLineStyleNone = -4142 }
    public enum XlChartType { xlXYScatterLines = 74 }
    public enum XlAxisType { xlCategory = 1, xlValue = 2 }
    public enum XlAxisGroup { xlPrimary = 1, xlSecondary = 2 }
    public enum XlTickLabelOrientation { xlTickLabelOrientationHorizontal = -4128, xlTickLabelOrientationUpward = -4171 }
    public enum XlTickLabelPosition { xlTickLabelPositionLow = -4134, xlTickLabelPositionNextToAxis = 4 }
    public enum XlFileFormat { xlOpenXMLWorkbook = 51 }
    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public class Application
    {
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        public Application()
        {
            throw new COMException("Microsoft Excel is not installed.", ClassNotRegistered);
        }

        public bool Visible { get; set; }
        public bool UserControl { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool Interactive { get; set; }
        public bool ScreenUpdating { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
        public Sheets Worksheets { get; } = new Sheets();
        public Window ActiveWindow { get; } = new Window();

        public void Quit()
        {
            Workbooks.Clear();
        }
    }

    public class Workbooks : IEnumerable
    {
        private readonly List<Workbook> _workbooks = new List<Workbook>();

        public Workbook Add()
        {
            var workbook = new Workbook();
            _workbooks.Add(workbook);
            return workbook;
        }

        internal void Clear()
        {
            _workbooks.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _workbooks.GetEnumerator();
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();
        public Charts Charts { get; } = new Charts();
        public bool Saved { get; set; }

        /// <summary>
        /// Writes no file, unlike Excel, which saves the workbook under fileName; here the only
        /// effect is that Saved becomes true.
        /// </summary>
        public void SaveAs(object fileName, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup,
            XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local)
        {
            Saved = true;
        }

        /// <summary>
        /// Does nothing, unlike Excel, which closes the workbook and removes it from Workbooks.
        /// </summary>
        public void Close()
        {
        }
    }

    public class Sheets
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        public int Count
        {
            get { return _sheets.Count; }
        }

        /// <summary>
        /// Only a numeric index works here, because the cast to int rejects a string; Excel also
        /// accepts a sheet name.
        /// </summary>
        public dynamic this[object index]
        {
            get { return _sheets[(int)index - 1]; }
        }

        public dynamic Add()
        {
            var sheet = new Worksheet(this);
            _sheets.Add(sheet);
            return sheet;
        }

        internal void Remove(Worksheet sheet)
        {
            _sheets.Remove(sheet);
        }
    }

    public class Charts
    {
        private readonly List<Chart> _charts = new List<Chart>();

        public Chart Add(object before)
        {
            var chart = new Chart();
            _charts.Add(chart);
            return chart;
        }
    }

    public class _Worksheet
    {
        private readonly Sheets _owner;
        private readonly Dictionary<string, Range> _ranges = new Dictionary<string, Range>();

        internal _Worksheet(Sheets owner)
        {
            _owner = owner;
        }

        public string Name { get; set; }
        public Range Cells { get; } = new Range();
        public Range Columns { get; } = new Range();

        public Range this[object cell1, object cell2 = null]
        {
            get
            {
                string key = cell1.ToString();
                Range range;
                if (!_ranges.TryGetValue(key, out range))
                    _ranges.Add(key, range = new Range());
                return range;
            }
        }

        public void Delete()
        {
            _owner.Remove(this as Worksheet);
        }

        public void Move(object before, object after)
        {
        }

        public void Activate()
        {
        }
    }

    public class Worksheet : _Worksheet
    {
        internal Worksheet(Sheets owner)
            : base(owner)
        {
        }
    }

    public class Range
    {
        private readonly Dictionary<string, Range> _cells = new Dictionary<string, Range>();

        public Range this[object row, object column]
        {
            get
            {
                string key = row + "," + column;
                Range cell;
                if (!_cells.TryGetValue(key, out cell))
                    _cells.Add(key, cell = new Range());
                return cell;
            }
        }

        /// <summary>
        /// Both return the origin's own cell at the given row and column, unlike Excel, where
        /// Offset moves the range by that many rows and columns and Resize changes its size.
        /// </summary>
        public RangeOffset Resize { get { return new RangeOffset(this); } }
        public RangeOffset Offset { get { return new RangeOffset(this); } }
        /// <summary>
        /// Returns the same range, unlike Excel, which returns the whole row.
        /// </summary>
        public Range EntireRow { get { return this; } }
        public object Value2 { get; set; }
        public object HorizontalAlignment { get; set; }
        public object NumberFormat { get; set; }
        public Font Font { get; } = new Font();
        public Interior Interior { get; } = new Interior();
        public Borders Borders { get; } = new Borders();
        public Application Application { get; internal set; }
        public string Comment { get; private set; }

        public void set_Value(object rangeValueDataType, object value)
        {
            Value2 = value;
        }

        /// <summary>
        /// Inserts and shifts no cells, unlike Excel; Merge, Select and AutoFit below likewise
        /// change nothing and just return true.
        /// </summary>
        public object Insert(object shift, object copyOrigin)
        {
            return true;
        }

        public object Merge(object across)
        {
            return true;
        }

        public object Select()
        {
            return true;
        }

        public object AutoFit()
        {
            return true;
        }

        public object AddComment(object text)
        {
            Comment = text as string;
            return Comment;
        }
    }

    /// <summary>
    /// The range reached from another by an offset or a new size.
    /// </summary>
    public class RangeOffset
    {
        private readonly Range _origin;

        internal RangeOffset(Range origin)
        {
            _origin = origin;
        }

        public Range this[object rows, object columns]
        {
            get { return _origin[rows, columns]; }
        }
    }

    public class Font
    {
        public object Bold { get; set; }
        public object Italic { get; set; }
        public object Underline { get; set; }
        public object Size { get; set; }
    }

    public class Interior
    {
        public object Color { get; set; }
    }

    public class Border
    {
        public object Weight { get; set; }
        public object LineStyle { get; set; }
    }

    public class Borders
    {
        private readonly Dictionary<XlBordersIndex, Border> _borders = new Dictionary<XlBordersIndex, Border>();

        public Border this[XlBordersIndex index]
        {
            get
            {
                Border border;
                if (!_borders.TryGetValue(index, out border))
                    _borders.Add(index, border = new Border());
                return border;
            }
        }
    }

    public class Window
    {
        public XlWindowView View { get; set; } = XlWindowView.xlNormalView;
        public bool FreezePanes { get; set; }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
        public Font Font { get; } = new Font();
    }

    public class Legend
    {
        public Font Font { get; } = new Font();
    }

    public class TickLabels
    {
        public XlTickLabelOrientation Orientation { get; set; }
        public Font Font { get; } = new Font();
        public object NumberFormat { get; set; }
    }

    public class AxisTitle
    {
        public string Caption { get; set; }
        public Font Font { get; } = new Font();
    }

    public class Axis
    {
        public TickLabels TickLabels { get; } = new TickLabels();
        public XlTickLabelPosition TickLabelPosition { get; set; }
        public bool HasTitle { get; set; }
        public AxisTitle AxisTitle { get; } = new AxisTitle();
    }

    public class Series
    {
        internal SeriesCollection Owner { get; set; }
        public string Name { get; set; }
        public object Values { get; set; }
        public object XValues { get; set; }

        public void Delete()
        {
            Owner.Remove(this);
        }
    }

    public class SeriesCollection
    {
        private readonly List<Series> _series = new List<Series>();

        public int Count
        {
            get { return _series.Count; }
        }

        public Series Item(object index)
        {
            return _series[(int)index - 1];
        }

        public Series NewSeries()
        {
            var series = new Series { Owner = this };
            _series.Add(series);
            return series;
        }

        internal void Remove(Series series)
        {
            _series.Remove(series);
        }
    }

    public class Chart
    {
        private readonly Dictionary<XlAxisType, Axis> _axes = new Dictionary<XlAxisType, Axis>();
        private readonly SeriesCollection _series = new SeriesCollection();

        public string Name { get; set; }
        public bool HasTitle { get; set; }
        public bool SizeWithWindow { get; set; }
        public bool HasLegend { get; set; }
        public bool HasDataTable { get; set; }
        public XlChartType ChartType { get; set; }
        public ChartTitle ChartTitle { get; } = new ChartTitle();
        public Legend Legend { get; } = new Legend();

        /// <summary>
        /// The axis group is ignored here, so the primary and secondary axes of one type are the
        /// same object, unlike Excel, where they are separate axes.
        /// </summary>
        public Axis Axes(XlAxisType type, XlAxisGroup group)
        {
            Axis axis;
            if (!_axes.TryGetValue(type, out axis))
                _axes.Add(type, axis = new Axis());
            return axis;
        }

        public SeriesCollection SeriesCollection()
        {
            return _series;
        }

        public void Refresh()
        {
        }

        public void Activate()
        {
        }
    }
}
