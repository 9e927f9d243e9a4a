// Stand-in for the maker's MTControls library: LabeledDoubleEditBox, a labelled box for a number.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace MTControls
{
    /// <summary>
    /// A label and a text box whose text is parsed into <see cref="Value"/> (null when it is not a number).
    /// </summary>
    public class LabeledDoubleEditBox : UserControl
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(LabeledDoubleEditBox), new PropertyMetadata(string.Empty, OnLabelChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(LabeledDoubleEditBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        private readonly TextBlock _label = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 6, 0) };
        private readonly TextBox _box = new TextBox { MinWidth = 80 };

        public LabeledDoubleEditBox()
        {
            var panel = new DockPanel();
            panel.Children.Add(_label);
            panel.Children.Add(_box);
            Content = panel;
            _box.TextChanged += (s, e) =>
            {
                double parsed;
                Value = double.TryParse(_box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed) ? parsed : (double?)null;
            };
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LabeledDoubleEditBox)d)._label.Text = (string)e.NewValue;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = ((LabeledDoubleEditBox)d)._box;
            double parsed;
            bool same = double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed) ? (double?)parsed == (double?)e.NewValue : e.NewValue == null; // a half-typed number stays
            if (!same)
                box.Text = e.NewValue == null ? string.Empty : ((double)e.NewValue).ToString(CultureInfo.CurrentCulture);
        }
    }
}
