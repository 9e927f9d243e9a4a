// Stand-in for the maker's MTControls library: ColorPickerDialog, a dialog that picks a colour.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MTControls
{
    /// <summary>
    /// Lets the user mix a colour from alpha, red, green and blue; <see cref="SelectedColor"/> holds the result.
    /// </summary>
    public class ColorPickerDialog : IconlessWindow
    {
        private readonly Slider[] _channels = new Slider[4];
        private readonly Rectangle _preview = new Rectangle { Height = 40, Stroke = Brushes.Gray, Margin = new Thickness(0, 0, 0, 8) };

        public ColorPickerDialog(Color initialColor)
        {
            Title = "Color";
            Width = 300;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(_preview);
            string[] names = { "A", "R", "G", "B" };
            byte[] values = { initialColor.A, initialColor.R, initialColor.G, initialColor.B };
            for (int i = 0; i < 4; i++)
            {
                var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
                var label = new TextBlock { Text = names[i], Width = 20 };
                _channels[i] = new Slider { Minimum = 0, Maximum = 255, Value = values[i], IsSnapToTickEnabled = true, TickFrequency = 1 };
                _channels[i].ValueChanged += (s, e) => UpdateColor();
                row.Children.Add(label);
                row.Children.Add(_channels[i]);
                panel.Children.Add(row);
            }
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            var ok = new Button { Content = "OK", MinWidth = 75, IsDefault = true, Margin = new Thickness(0, 0, 4, 0) };
            ok.Click += (s, e) => DialogResult = true;
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = "Cancel", MinWidth = 75, IsCancel = true });
            panel.Children.Add(buttons);
            Content = panel;
            UpdateColor();
        }

        public Color SelectedColor { get; private set; }

        private void UpdateColor()
        {
            SelectedColor = Color.FromArgb((byte)_channels[0].Value, (byte)_channels[1].Value, (byte)_channels[2].Value, (byte)_channels[3].Value);
            _preview.Fill = new SolidColorBrush(SelectedColor);
        }
    }
}
