// Stand-in for ActiproSoftware's WPF editors: the base of the edit boxes, a text box that edits a
// typed value, kept within a minimum and maximum, with spinner buttons.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace ActiproSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>
    /// An edit box of a value of type <typeparamref name="T"/>, shown and typed in its <see cref="Format"/>.
    /// </summary>
    public abstract class PartEditBoxBase<T> : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T), typeof(PartEditBoxBase<T>), new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, (d, v) => ((PartEditBoxBase<T>)d).CoerceValueCore((T)v)));
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format", typeof(string), typeof(PartEditBoxBase<T>), new PropertyMetadata((d, e) => ((PartEditBoxBase<T>)d).UpdateText()));
        public static readonly DependencyProperty SpinnerVisibilityProperty = DependencyProperty.Register("SpinnerVisibility", typeof(SpinnerVisibility), typeof(PartEditBoxBase<T>), new PropertyMetadata(SpinnerVisibility.Visible, (d, e) => ((PartEditBoxBase<T>)d).UpdateSpinner()));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<T>), typeof(PartEditBoxBase<T>));

        private static readonly ControlTemplate template = (ControlTemplate)XamlReader.Parse(@"<ControlTemplate TargetType=""Control""
                xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
            <DockPanel>
                <UniformGrid x:Name=""PART_Spinner"" DockPanel.Dock=""Right"" Rows=""2"" Width=""16"">
                    <RepeatButton x:Name=""PART_Up"" Content=""&#x25B4;"" Padding=""0"" FontSize=""8"" Focusable=""False"" />
                    <RepeatButton x:Name=""PART_Down"" Content=""&#x25BE;"" Padding=""0"" FontSize=""8"" Focusable=""False"" />
                </UniformGrid>
                <TextBox x:Name=""PART_TextBox"" Padding=""{TemplateBinding Padding}"" VerticalContentAlignment=""Center"" />
            </DockPanel>
        </ControlTemplate>");

        private TextBox textBox;
        private FrameworkElement spinner;

        protected PartEditBoxBase()
        {
            Template = template;
            Focusable = false;
        }

        public event RoutedPropertyChangedEventHandler<T> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        public SpinnerVisibility SpinnerVisibility
        {
            get { return (SpinnerVisibility)GetValue(SpinnerVisibilityProperty); }
            set { SetValue(SpinnerVisibilityProperty, value); }
        }

        /// <summary>
        /// Parses typed text; false when it is not a value.
        /// </summary>
        protected abstract bool TryParse(string text, out T value);

        protected abstract string ToText(T value);

        /// <summary>
        /// Gets the value one step up (<paramref name="direction"/> 1) or down (-1) from <paramref name="value"/>.
        /// </summary>
        protected abstract T Step(T value, int direction);

        protected virtual T CoerceValueCore(T value)
        {
            return value;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textBox = (TextBox)GetTemplateChild("PART_TextBox");
            spinner = (FrameworkElement)GetTemplateChild("PART_Spinner");
            textBox.LostFocus += (s, e) => Commit();
            textBox.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                    Commit();
            };
            ((RepeatButton)GetTemplateChild("PART_Up")).Click += (s, e) => Spin(1);
            ((RepeatButton)GetTemplateChild("PART_Down")).Click += (s, e) => Spin(-1);
            UpdateText();
            UpdateSpinner();
        }

        /// <summary>
        /// The whole text is parsed in one go, only on Enter, on losing focus or before a spin,
        /// whereas the library's part edit boxes edit and check each part of the value as it is
        /// typed.
        /// </summary>
        private void Commit()
        {
            if (string.IsNullOrWhiteSpace(textBox.Text))
                Value = default(T);
            else if (TryParse(textBox.Text.Trim(), out T value))
                Value = value;
            UpdateText();
        }

        private void Spin(int direction)
        {
            Commit();
            Value = Step(Value, direction);
        }

        private void UpdateText()
        {
            if (textBox != null)
                textBox.Text = Value == null ? string.Empty : ToText(Value);
        }

        private void UpdateSpinner()
        {
            if (spinner != null)
                spinner.Visibility = (Visibility)SpinnerVisibility;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (PartEditBoxBase<T>)d;
            box.UpdateText();
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<T>((T)e.OldValue, (T)e.NewValue, ValueChangedEvent));
        }
    }

    /// <summary>
    /// An edit box of a nullable value kept between <see cref="Minimum"/> and <see cref="Maximum"/>.
    /// </summary>
    public abstract class RangeEditBoxBase<T> : PartEditBoxBase<T?> where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T), typeof(RangeEditBoxBase<T>), new PropertyMetadata(Limit("MinValue"), OnRangeChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T), typeof(RangeEditBoxBase<T>), new PropertyMetadata(Limit("MaxValue"), OnRangeChanged));

        public T Minimum
        {
            get { return (T)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T Maximum
        {
            get { return (T)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        protected override T? CoerceValueCore(T? value)
        {
            if (value == null)
                return null;
            if (value.Value.CompareTo(Minimum) < 0)
                return Minimum;
            return value.Value.CompareTo(Maximum) > 0 ? Maximum : value;
        }

        /// <summary>
        /// Gets the type's own MinValue or MaxValue, the widest range.
        /// </summary>
        private static object Limit(string name)
        {
            return typeof(T).GetField(name).GetValue(null);
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }
    }
}
