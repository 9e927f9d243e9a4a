// Stand-in for the maker's MTControls library: CalibrationDateDialog, which asks for a calibration date.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MTControls.Dialogs
{
    /// <summary>
    /// Lets the user pick a date; <see cref="SelectedDate"/> holds it (today by default).
    /// </summary>
    public class CalibrationDateDialog : IconlessWindow
    {
        private readonly Calendar _calendar = new Calendar { SelectedDate = DateTime.Today, DisplayDate = DateTime.Today };

        public CalibrationDateDialog()
        {
            Title = "Calibration Date";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(_calendar);
            _calendar.PreviewMouseUp += (s, e) => { if (Mouse.Captured is CalendarItem) Mouse.Capture(null); }; // the calendar keeps the mouse after a pick, so OK took two clicks
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            var ok = new Button { Content = "OK", MinWidth = 75, IsDefault = true, Margin = new Thickness(0, 0, 4, 0) };
            ok.Click += (s, e) => DialogResult = _calendar.SelectedDate.HasValue;
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = "Cancel", MinWidth = 75, IsCancel = true });
            panel.Children.Add(buttons);
            Content = panel;
        }

        public DateTime SelectedDate
        {
            get { return _calendar.SelectedDate ?? DateTime.Today; }
            set { _calendar.SelectedDate = _calendar.DisplayDate = value; }
        }
    }
}
