// Stand-in for the maker's MTControls library: ComboBoxSelectionWindow, which asks the user to pick one item.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace MTControls
{
    public static class ComboBoxSelectionWindow
    {
        /// <summary>
        /// Shows the items in a combo box under <paramref name="prompt"/>; returns the picked item, or null on cancel.
        /// </summary>
        public static object ShowDialog(IEnumerable items, string title, string prompt)
        {
            var combo = new ComboBox { ItemsSource = items, MinWidth = 220, Margin = new Thickness(0, 4, 0, 0), SelectedIndex = 0 };
            var window = new IconlessWindow
            {
                Title = title,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current?.MainWindow
            };
            var ok = new Button { Content = "OK", MinWidth = 75, IsDefault = true, Margin = new Thickness(0, 0, 4, 0) };
            ok.Click += (s, e) => window.DialogResult = combo.SelectedItem != null;
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = "Cancel", MinWidth = 75, IsCancel = true });
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = prompt });
            panel.Children.Add(combo);
            panel.Children.Add(buttons);
            window.Content = panel;
            return window.ShowDialog() == true ? combo.SelectedItem : null;
        }
    }
}
