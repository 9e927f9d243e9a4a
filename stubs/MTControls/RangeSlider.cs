// Stand-in for the maker's MTControls library: RangeSlider, a slider with a lower and an upper thumb.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace MTControls
{
    /// <summary>
    /// Two sliders, one for each end of a range; the lower value never passes the upper one.
    /// </summary>
    public class RangeSlider : UserControl
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(RangeSlider), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(RangeSlider), new PropertyMetadata(100.0));

        public static readonly DependencyProperty TickFrequencyProperty =
            DependencyProperty.Register("TickFrequency", typeof(double), typeof(RangeSlider), new PropertyMetadata(1.0));

        public static readonly DependencyProperty LowerValueProperty =
            DependencyProperty.Register("LowerValue", typeof(double), typeof(RangeSlider),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLowerValueChanged, CoerceLowerValue));

        public static readonly DependencyProperty UpperValueProperty =
            DependencyProperty.Register("UpperValue", typeof(double), typeof(RangeSlider),
                new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnUpperValueChanged, CoerceUpperValue));

        public static readonly RoutedEvent LowerValueChangedEvent =
            EventManager.RegisterRoutedEvent("LowerValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RangeSlider));

        public static readonly RoutedEvent UpperValueChangedEvent =
            EventManager.RegisterRoutedEvent("UpperValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RangeSlider));

        public RangeSlider()
        {
            var panel = new StackPanel();
            panel.Children.Add(CreateSlider(LowerValueProperty));
            panel.Children.Add(CreateSlider(UpperValueProperty));
            Content = panel;
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double TickFrequency
        {
            get { return (double)GetValue(TickFrequencyProperty); }
            set { SetValue(TickFrequencyProperty, value); }
        }

        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }

        public event RoutedEventHandler LowerValueChanged
        {
            add { AddHandler(LowerValueChangedEvent, value); }
            remove { RemoveHandler(LowerValueChangedEvent, value); }
        }

        public event RoutedEventHandler UpperValueChanged
        {
            add { AddHandler(UpperValueChangedEvent, value); }
            remove { RemoveHandler(UpperValueChangedEvent, value); }
        }

        private Slider CreateSlider(DependencyProperty valueProperty)
        {
            var slider = new Slider { IsSnapToTickEnabled = true };
            slider.SetBinding(RangeBase.MinimumProperty, new Binding("Minimum") { Source = this });
            slider.SetBinding(RangeBase.MaximumProperty, new Binding("Maximum") { Source = this });
            slider.SetBinding(Slider.TickFrequencyProperty, new Binding("TickFrequency") { Source = this });
            slider.SetBinding(RangeBase.ValueProperty, new Binding(valueProperty.Name) { Source = this, Mode = BindingMode.TwoWay });
            return slider;
        }

        private static object CoerceLowerValue(DependencyObject d, object value)
        {
            return Math.Min((double)value, ((RangeSlider)d).UpperValue);
        }

        private static object CoerceUpperValue(DependencyObject d, object value)
        {
            return Math.Max((double)value, ((RangeSlider)d).LowerValue);
        }

        private static void OnLowerValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var slider = (RangeSlider)d;
            slider.CoerceValue(UpperValueProperty);
            slider.RaiseEvent(new RoutedEventArgs(LowerValueChangedEvent, slider));
        }

        private static void OnUpperValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var slider = (RangeSlider)d;
            slider.CoerceValue(LowerValueProperty);
            slider.RaiseEvent(new RoutedEventArgs(UpperValueChangedEvent, slider));
        }
    }
}
