// Stand-in for ActiproSoftware's WPF editors: the drop-down editor of an enumeration value.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Editors
{
    /// <summary>
    /// A drop-down list of the values of <see cref="EnumType"/>; the chosen one is <see cref="Value"/>.
    /// </summary>
    public class EnumEditBox : ComboBox
    {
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
}
