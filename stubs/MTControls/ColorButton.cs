// Stand-in for the maker's MTControls library: ColorButton, a button that shows a colour and picks a new one.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MTControls
{
    /// <summary>
    /// Shows <see cref="SelectedColor"/>; a click opens a <see cref="ColorPickerDialog"/> to change it.
    /// </summary>
    public class ColorButton : Button
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorButton),
                new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        private readonly Rectangle _swatch = new Rectangle { Width = 40, Height = 14, Stroke = Brushes.Gray, Fill = Brushes.White };

        public ColorButton()
        {
            Content = _swatch;
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            var dialog = new ColorPickerDialog(SelectedColor) { Owner = Window.GetWindow(this) };
            if (dialog.ShowDialog() == true)
                SelectedColor = dialog.SelectedColor;
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColorButton)d)._swatch.Fill = new SolidColorBrush((Color)e.NewValue);
        }
    }
}
