/*
 * Builds a legend line's text from a channel view state: the header, or the first letter of each
 * of its words, then the title and the unit label. The text is rebuilt when the data context
 * changes and when either display flag changes, since both dependency properties share one change
 * callback.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Components
{
    /// <summary>
    /// A channel's line in a printed legend: its header (or the header's initials), its title and, if asked, its unit.
    /// </summary>
    public class ChannelLegendItem : ContentControl
    {
        public static readonly DependencyProperty ShowInitialsProperty =
            DependencyProperty.Register("ShowInitials", typeof(bool), typeof(ChannelLegendItem), new PropertyMetadata(false, OnShowChanged));

        public static readonly DependencyProperty ShowUnitsProperty =
            DependencyProperty.Register("ShowUnits", typeof(bool), typeof(ChannelLegendItem), new PropertyMetadata(false, OnShowChanged));

        public ChannelLegendItem()
        {
            DataContextChanged += (sender, e) => UpdateText();
        }

        public bool ShowInitials
        {
            get { return (bool)GetValue(ShowInitialsProperty); }
            set { SetValue(ShowInitialsProperty, value); }
        }

        public bool ShowUnits
        {
            get { return (bool)GetValue(ShowUnitsProperty); }
            set { SetValue(ShowUnitsProperty, value); }
        }

        private static void OnShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ChannelLegendItem)d).UpdateText();
        }

        private void UpdateText()
        {
            var view = DataContext as ViewStateBase;
            if (view == null)
            {
                // Without a view state the old channel's text is cleared rather than left showing.
                Content = null;
                return;
            }

            string header = view.ChannelHeaderText ?? string.Empty;
            if (ShowInitials)
                header = new string(header.Split(' ').Where(w => w.Length > 0).Select(w => w[0]).ToArray());
            // With no title the line is the header alone, "PTA"; with title "Inlet" it becomes
            // "PTA - Inlet", and with units on and a unit labelled "°C", "PTA - Inlet (°C)".
            string text = string.IsNullOrEmpty(view.Title) ? header : header + " - " + view.Title;
            if (ShowUnits && view.Unit != null)
                text += " (" + view.Unit.Label + ")";
            Content = new TextBlock { Text = text };
            Visibility = view.Visible ? Visibility.Visible : Visibility.Collapsed; // a hidden channel has no line to name
        }
    }
}
