/*
 * Captures a DataGrid column's layout into a serializable value and later writes it back. The
 * constructor reads the header, sort path, width, sort direction, position and visibility, and
 * Apply restores them, adding a sort description to the caller's collection when the column was
 * sorted.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// The layout of a data grid column (order, width, sorting, visibility), kept between sessions.
    /// </summary>
    [Serializable]
    public struct ColumnInfo
    {
        /// <summary>
        /// Chaining to this() zero-initialises the struct first, so the auto-properties may be
        /// assigned in the body.
        /// </summary>
        public ColumnInfo(DataGridColumn column)
            : this()
        {
            Header = DataGridColumnHeaderResource.GetHeaderResource(column);
            PropertyPath = column.SortMemberPath;
            // DisplayValue is NaN until the column is measured, so the declared value is kept
            // instead; for example, an unmeasured star width of 2 is saved as 2.
            WidthValue = double.IsNaN(column.Width.DisplayValue) ? column.Width.Value : column.Width.DisplayValue; // a hidden column is never measured
            WidthType = column.Width.UnitType;
            SortDirection = column.SortDirection;
            DisplayIndex = column.DisplayIndex;
            Visibility = column.Visibility;
        }

        public string Header { get; set; }
        public string PropertyPath { get; set; }
        public double WidthValue { get; set; }
        public DataGridLengthUnitType WidthType { get; set; }
        public ListSortDirection? SortDirection { get; set; }
        public int DisplayIndex { get; set; }
        public Visibility Visibility { get; set; }

        /// <summary>
        /// Gives the column this layout.
        /// </summary>
        public void Apply(DataGridColumn column, int gridColumnCount, SortDescriptionCollection sortDescriptions)
        {
            column.Width = new DataGridLength(WidthValue, WidthType);
            column.SortDirection = SortDirection;
            // A description is added only for a sorted column with a property path, so the
            // collection gets one entry per such column, in the order Apply is called.
            if (SortDirection.HasValue && !string.IsNullOrEmpty(PropertyPath))
                sortDescriptions.Add(new SortDescription(PropertyPath, SortDirection.Value));
            // A negative saved index is ignored, and one past the grid's end is clamped: 7 with 5
            // columns becomes 4, since DataGrid rejects an out-of-range display index.
            if (DisplayIndex >= 0 && column.DisplayIndex != DisplayIndex)
                column.DisplayIndex = Math.Min(DisplayIndex, gridColumnCount - 1);
            column.Visibility = Visibility;
        }
    }
}
