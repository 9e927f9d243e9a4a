// Stand-in for ActiproSoftware's WPF editors: the drop-down editor of an enumeration value.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ActiproSoftware.Windows.Controls.Editors
{
    /// <summary>
    /// A drop-down list of the values of <see cref="EnumType"/>, each shown by its description; the chosen one is <see cref="Value"/>.
    /// </summary>
    public class EnumEditBox : ComboBox
    {
        public EnumEditBox()
        {
            ItemTemplate = EnumDescriptionConverter.Template;
        }

        public static readonly DependencyProperty EnumTypeProperty = DependencyProperty.Register("EnumType", typeof(Type), typeof(EnumEditBox), new PropertyMetadata((d, e) => ((EnumEditBox)d).ItemsSource = e.NewValue == null ? null : Enum.GetValues((Type)e.NewValue)));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(EnumEditBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((EnumEditBox)d).OnValueChanged()));

        public event EventHandler ValueChanged;

        public Type EnumType
        {
            get { return (Type)GetValue(EnumTypeProperty); }
            set { SetValue(EnumTypeProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void OnValueChanged()
        {
            SelectedItem = Value;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            Value = SelectedItem;
        }
    }

    /// <summary>
    /// Shows an enumeration value by its <see cref="DescriptionAttribute"/>, or by its name when it has none.
    /// </summary>
    internal sealed class EnumDescriptionConverter : IValueConverter
    {
        private static readonly EnumDescriptionConverter instance = new EnumDescriptionConverter();

        public static DataTemplate Template { get; } = CreateTemplate();

        private static DataTemplate CreateTemplate()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding { Converter = instance });
            var template = new DataTemplate { VisualTree = text };
            template.Seal();
            return template;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var field = value is Enum ? value.GetType().GetField(value.ToString()) : null;
            var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
