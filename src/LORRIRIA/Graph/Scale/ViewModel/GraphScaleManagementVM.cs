/*
 * View model for the graph scale dialog. The constructor copies the chart's visible X range, read
 * as DateTime ticks, into a horizontal scale VM, and builds a vertical VM for the value axes; each
 * gets a flag derived from the graph's autoscroll or lock state. SaveCommand runs ValidateAndClose
 * with the owning window: it checks every range first and changes the graph only if all pass, then
 * closes the dialog with DialogResult true.
 */
using MTCommon;
using MTCommon.Extensions;
using MTControls;
using MTControls.Helpers;
using System;
using System.Linq;
using System.Windows;

namespace LORRIRIA.Reports.Graph
{
    public sealed class GraphScaleManagementVM : NotifyPropertyChangedBase
    {
        //==============================MEMBERS========================================
        #region MEMBERS
        private readonly MTGraph _graph;

        private readonly HorizontalScaleInfoVM _horizontalScaleVM;

        private readonly VerticalGraphScaleManagementVM _verticalVM;
        
        private readonly RelayCommand _saveCommand;
        #endregion
        //==============================COMMANDS========================================
        #region COMMANDS
        public RelayCommand SaveCommand { get { return _saveCommand; } }
        #endregion
        //==============================PROPERTIES========================================
        #region PROPERTIES
        public HorizontalScaleInfoVM HorizontalScale { get { return _horizontalScaleVM; } }

        public VerticalGraphScaleManagementVM VerticalScale { get { return _verticalVM; } }
        #endregion
        //==============================CONSTRUCTOR========================================
        #region CONSTRUCTOR
        public GraphScaleManagementVM(MTGraph graph)
        {
            _graph = graph;

            _verticalVM = new VerticalGraphScaleManagementVM(graph, !_graph.IsVerticalLocked);

            var minValue = DateTime.MinValue.Ticks;
            var maxValue = DateTime.MaxValue.Ticks;
            // Chart X values are ticks stored as doubles; clamping keeps new DateTime from
            // throwing, and Math.Min guards against the double-to-long conversion landing above
            // maxValue.
            var visibleMinX = Math.Min((long)graph.Chart.Visible.XMin.Clamp(minValue, maxValue), maxValue);
            var visibleMaxX = Math.Min((long)graph.Chart.Visible.XMax.Clamp(minValue, maxValue), maxValue);
            // new DateTime(ticks) has Unspecified kind, which ToLocalTime treats as UTC, so the
            // chart's ticks are read as UTC times.
            var start = new DateTime(visibleMinX).ToLocalTime();
            var end = new DateTime(visibleMaxX).ToLocalTime();
            var horizontalInfo = new HorizontalScaleInfo(start, end);
            _horizontalScaleVM = new HorizontalScaleInfoVM(horizontalInfo, !_graph.IsHorizontalAutoscrolling);
            _saveCommand = new RelayCommand(ValidateAndClose);
        }
        #endregion
        //==============================METHODS========================================
        #region METHODS
        private void ValidateAndClose(object parameter)
        {
            Window window = parameter as Window;

            // An empty range, where start equals end, is rejected as well as a reversed one.
            if (_horizontalScaleVM.Start >= _horizontalScaleVM.End)
            {
                MessageBox.Show(window, LORRIRIA.Properties.Resources.InvalidTimeRangeMessage, LORRIRIA.Properties.Resources.InvalidTimeRange);
                return;
            }

            // All axes are validated before any change is applied, so one bad axis leaves the
            // graph untouched.
            foreach(var item in _verticalVM.Items)
            {
                if(item.Max <= item.Min)
                {
                    MessageBox.Show(window, String.Format(LORRIRIA.Properties.Resources.InvalidValueRangeMessageFormat, item.UnitType.GetDescription()), LORRIRIA.Properties.Resources.InvalidValueRange);
                    return;
                }
            }

            // The horizontal scale is applied first, then each vertical axis with its chosen item
            // and limits.
            _graph.ChangeHorizontalScale(_horizontalScaleVM.Start, _horizontalScaleVM.End);

            foreach (var item in _verticalVM.Items)
                _graph.ChangeVerticalScale(item.Axis, item.SelectedItem, item.Min, item.Max);

            // Without a Window parameter, the scales are still applied but no dialog is closed.
            if (window != null)
                window.DialogResult = true;
        }
        #endregion
    }
}
