/*
 * A themed data grid that zooms its font with Ctrl and the mouse wheel, re-bases a time-delta
 * column on a double-clicked row, and shows at most one adorner per DBox key. Adorners are kept in
 * a dictionary and removed again when they lose focus. Clipboard copies of date and delta cells
 * are rewritten as their formatted text. While a column header is dragged near either edge, the
 * grid scrolls sideways. A view filter passes only visible rows. The file also declares a cell
 * type with an Annotation property and a row type that carries values and an alarm aggregator.
 */
using ActiproSoftware.Windows.Controls.DataGrid;
using LORRIRIA.Reports.Alarms;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// Interaction logic for MTDataGrid.xaml
    /// </summary>
    public partial class MTDataGrid : ThemedDataGrid
    {
        /// <summary>
        /// Zooms the grid font size with Ctrl and the mouse wheel
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            // Equality means only Control on its own zooms; Ctrl+Shift falls through to normal
            // scrolling.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // A positive Delta grows the font by one point. Shrinking only happens while the
                // result stays above zero, so a size of 1 stays at 1.
                if (e.Delta > 0){ FontSize++; } 
                else  {if (FontSize - 1 > 0) { FontSize--; }}
                // Marking the event handled keeps the wheel from also scrolling the grid.
                e.Handled = true;
            }else base.OnPreviewMouseWheel(e);
        }

        private void DataGridCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = sender as DataGridCell;

            // The epoch comes from the grid's SelectedItem, not from the clicked cell's own item.
            MTGridRow row = SelectedItem as MTGridRow;

            (cell.Column as TimeDeltaColumn).TimeSync.Epoch = row.Time;
            (cell.Column as TimeDeltaColumn).Refresh();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {

            return base.GetContainerForItemOverride();
        }

        #region Adorners

        /// <summary>
        /// A reference to the root-most adorner layer for this grid
        /// Remains set once instantiated
        /// </summary>
        private AdornerLayer ALayer { get; set; }
        /// <summary>
        /// Maps each DBox key to its one live adorner, so SetAdorner can skip keys it already holds
        /// and RemoveAdorner can find them.
        /// </summary>
        private Dictionary<DBox, DTag> AdornerCollection { get; set; }

        /// <summary>
        /// Adds an adorner for the element and context provided, if no adorner exists for the tag yet.
        /// </summary>
        /// <param name="UIsender"></param>
        /// <param name="context"></param>
        /// <param name="tag"></param>
        public void SetAdorner(UIElement UIsender, Object context, DBox tag)
        {   
            // A key that already has an adorner is ignored, so repeated calls never stack
            // adorners.
            if (!AdornerCollection.ContainsKey(tag))
            {
                DTag GridTag = new DTag(UIsender, context) { Key = tag };

                // Losing focus calls RemoveAdorner with this adorner's key, so adorners clean
                // themselves up.
                GridTag.LostFocus += a_LostFocus;

                // The layer is looked up once from the first sender and reused for all later
                // adorners.
                if (ALayer == null) { ALayer = AdornerLayer.GetAdornerLayer(UIsender); } 
                ALayer.Add(GridTag);
                
                AdornerCollection.Add(tag, GridTag);
            }
        }

        void a_LostFocus(object sender, RoutedEventArgs e)
        {
            RemoveAdorner((sender as DTag).Key);
        }

        /// <summary>
        /// Removes the adorner for the given tag, if one exists
        /// </summary>
        /// <param name="value"></param>
        public void RemoveAdorner(DBox value)
        {
            // A null or unknown key does nothing. Otherwise the handler is detached before the
            // adorner leaves the layer and the dictionary.
            if (value != null && AdornerCollection.ContainsKey(value))
            {
                DTag a = AdornerCollection[value];
                a.LostFocus -= a_LostFocus;
                ALayer.Remove(a);
                AdornerCollection.Remove(value);
                Console.WriteLine("Removed Adorner: "  + a.Child.DataContext?.ToString());
            }
        }
        #endregion

        private void DateTextColumn_CopyingCellClipboardContent(object sender, DataGridCellClipboardEventArgs e)
        {
            // No need for null-check, event only exists on textcolumns
            var column = e.Column as DataGridTextColumn;

          
            // Get the cell content
            var date = (DateTime)e.Content;

            // convert to format
            e.Content = date.ToString(column.Binding.StringFormat);
        }

        private void deltaColumn_CopyingCellClipboardContent(object sender, DataGridCellClipboardEventArgs e)
        {
            // For data rows, the copied text is the row time shown as a span from the column's
            // TimeSync epoch, the same way the cell displays it.
            if(e.Item is MTDataGridRow) { e.Content = deltaColumn.TimeSync.GetTimeSpanString(((MTDataGridRow)e.Item).Time); }
        }

        /// <summary>
        /// Column dragging scrolling event handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnHeaderDragDelta(System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            #region Scrolling
            //Implement scrolling left and right while dragging
            Point p = Mouse.GetPosition(this);
            ScrollViewer scrollViewer = this.FindChild<ScrollViewer>();
            // Within 50 px of either edge, each drag delta scrolls 5 px in that direction.
            if (p.X > base.RenderSize.Width - 50) { scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + 5); }
            if (p.X < 50) { scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - 5); }
            #endregion
            base.OnColumnHeaderDragDelta(e);
        }

        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            MTGridRow row = e.Item as MTGridRow;
            // Items that are not MTGridRow are rejected, and only rows whose Visibility is Visible
            // pass.
            e.Accepted = (row != null) ? row.Visibility == Visibility.Visible : false;
        }

        public MTDataGrid()
        {
            // The dictionary exists before InitializeComponent, so adorner calls made during setup
            // find it.
            AdornerCollection = new Dictionary<DBox, DTag>();
            InitializeComponent();
        }
    }

    /// <summary>
    /// Grid cell with an Annotation dependency property, a string that is null by default.
    /// </summary>
    public class MTDataGridCell : DataGridCell
    {
        public static readonly DependencyProperty AnnotationProperty =
            DependencyProperty.Register("Annotation", typeof(string), typeof(MTDataGridCell), new PropertyMetadata(null));
        public string Annotation
        {
            get { return (string)GetValue(AnnotationProperty); }
            set { SetValue(AnnotationProperty, value);}
        }
    }

    /// <summary>
    /// Grid row that holds its row number, its cell values and its alarm aggregator.
    /// </summary>
    public class MTDataGridRow : MTGridRow
    {
        public int RowNumber { get; private set; }
        public IList<DBox> Values { get; private set; }
        public ReportAlarmAggregator AlarmAggregator{ get; private set; }

        /// <summary>
        /// Raises the change notice for Values, then re-aggregates the row's alarms from them.
        /// </summary>
        public void PropChanged() 
        {
            OnPropertyChanged("Values");
            AlarmAggregator.ReAggregate();
        }

        public MTDataGridRow(int rowNumber, DateTime time, IList<DBox> values, ReportAlarmAggregator alarmAggregator)
            : base(time)
        {
            RowNumber = rowNumber;
            Values = values;
            AlarmAggregator = alarmAggregator;
        }
    }    
}
