// Stand-in for ActiproSoftware's WPF editors: the edit boxes of numbers, dates and times, and a list
// box that picks the flags of an enumeration.
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Editors.Primitives;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/editors", "ActiproSoftware.Windows.Controls.Editors")]

namespace ActiproSoftware.Windows.Controls.Editors
{
    /// <summary>
    /// Whether an edit box shows its spinner buttons (the values match <see cref="Visibility"/>).
    /// </summary>
    public enum SpinnerVisibility
    {
        Visible,
        Hidden,
        Collapsed
    }

    public class DoubleEditBox : RangeEditBoxBase<double>
    {
        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register("SmallChange", typeof(double), typeof(DoubleEditBox), new PropertyMetadata(1.0));

        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        protected override bool TryParse(string text, out double? value)
        {
            bool parsed = double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double result);
            value = result;
            return parsed;
        }

        protected override string ToText(double? value)
        {
            return value.Value.ToString(Format, CultureInfo.CurrentCulture);
        }

        protected override double? Step(double? value, int direction)
        {
            return (value ?? 0) + direction * SmallChange;
        }
    }

    public class Int32EditBox : RangeEditBoxBase<int>
    {
        protected override bool TryParse(string text, out int? value)
        {
            bool parsed = int.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out int result);
            value = result;
            return parsed;
        }

        protected override string ToText(int? value)
        {
            return value.Value.ToString(Format, CultureInfo.CurrentCulture);
        }

        protected override int? Step(int? value, int direction)
        {
            return (value ?? 0) + direction;
        }
    }

    /// <summary>
    /// Edits a date and time; the spinner steps a day.
    /// </summary>
    public class DateTimeEditBox : RangeEditBoxBase<DateTime>
    {
        static DateTimeEditBox()
        {
            FormatProperty.OverrideMetadata(typeof(DateTimeEditBox), new PropertyMetadata("g"));
        }

        protected override bool TryParse(string text, out DateTime? value)
        {
            bool parsed = DateTime.TryParseExact(text, Format, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime result)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out result);
            value = result;
            return parsed;
        }

        protected override string ToText(DateTime? value)
        {
            return value.Value.ToString(Format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Every spin moves the whole value by a day, wherever the caret is in the text, whereas
        /// the library's date and time edit boxes spin only the part (year, month, hour and so on)
        /// that holds the caret.
        /// </summary>
        protected override DateTime? Step(DateTime? value, int direction)
        {
            return (value ?? DateTime.Today).AddDays(direction);
        }
    }

    /// <summary>
    /// Edits a date.
    /// </summary>
    public class DateEditBox : DateTimeEditBox
    {
        static DateEditBox()
        {
            FormatProperty.OverrideMetadata(typeof(DateEditBox), new PropertyMetadata("d"));
        }
    }

    /// <summary>
    /// Edits a time span; the spinner steps a minute.
    /// </summary>
    public class TimeSpanEditBox : RangeEditBoxBase<TimeSpan>
    {
        protected override bool TryParse(string text, out TimeSpan? value)
        {
            bool parsed = TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out TimeSpan result);
            value = result;
            return parsed;
        }

        protected override string ToText(TimeSpan? value)
        {
            return value.Value.ToString(Format ?? "c", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A spin here always adds or takes a minute, whereas the library's time span edit box
        /// spins the part of the span that holds the caret.
        /// </summary>
        protected override TimeSpan? Step(TimeSpan? value, int direction)
        {
            return (value ?? TimeSpan.Zero) + TimeSpan.FromMinutes(direction);
        }
    }

    /// <summary>
    /// Lists the values of <see cref="EnumType"/>; <see cref="EnumValue"/> is the selected one, or
    /// for a flags enumeration the combination of the selected flags.
    /// </summary>
    public class EnumListBox : ListBox
    {
        public static readonly DependencyProperty EnumTypeProperty = DependencyProperty.Register("EnumType", typeof(Type), typeof(EnumListBox), new PropertyMetadata((d, e) => ((EnumListBox)d).OnEnumTypeChanged()));
        public static readonly DependencyProperty EnumValueProperty = DependencyProperty.Register("EnumValue", typeof(object), typeof(EnumListBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((EnumListBox)d).SelectValue()));
        private bool updating;

        public EnumListBox()
        {
            ItemTemplate = EnumDescriptionConverter.Template;
        }

        public Type EnumType
        {
            get { return (Type)GetValue(EnumTypeProperty); }
            set { SetValue(EnumTypeProperty, value); }
        }

        public object EnumValue
        {
            get { return GetValue(EnumValueProperty); }
            set { SetValue(EnumValueProperty, value); }
        }

        private bool IsFlags
        {
            get { return EnumType != null && EnumType.IsDefined(typeof(FlagsAttribute), false); }
        }

        private void OnEnumTypeChanged()
        {
            SelectionMode = IsFlags ? SelectionMode.Multiple : SelectionMode.Single;
            ItemsSource = EnumType == null ? null : Enum.GetValues(EnumType).Cast<object>().Where(v => !IsFlags || Convert.ToInt64(v) != 0).ToList();
            SelectValue();
        }

        private void SelectValue()
        {
            if (updating || EnumType == null)
                return;
            updating = true;
            // A value bound as a number is held as the enum value it stands for.
            if (EnumValue != null && EnumValue.GetType() != EnumType)
                SetCurrentValue(EnumValueProperty, Enum.ToObject(EnumType, Convert.ToInt64(EnumValue)));
            if (IsFlags)
            {
                long value = EnumValue == null ? 0 : Convert.ToInt64(EnumValue);
                SelectedItems.Clear();
                foreach (object item in Items.Cast<object>().Where(i => (value & Convert.ToInt64(i)) == Convert.ToInt64(i)))
                    SelectedItems.Add(item);
            }
            else
                SelectedItem = EnumValue;
            updating = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (updating || EnumType == null)
                return;
            updating = true;
            long value = SelectedItems.Cast<object>().Aggregate(0L, (all, item) => IsFlags ? all | Convert.ToInt64(item) : Convert.ToInt64(item));
            SetCurrentValue(EnumValueProperty, Enum.ToObject(EnumType, value));
            updating = false;
        }
    }
}
