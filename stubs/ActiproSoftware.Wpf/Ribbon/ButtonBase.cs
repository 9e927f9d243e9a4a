// Stand-in for ActiproSoftware's WPF ribbon: the base of ribbon buttons, which raises Click and
// executes its command, and takes its label, image, screen tip and checked state from the command.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>
    /// A ribbon button: shows its image, label and content, raises <see cref="Click"/> and executes its command.
    /// </summary>
    public abstract class ButtonBase : ContentControl, ICommandSource
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ButtonBase));
        public static readonly DependencyProperty ImageSourceLargeProperty = DependencyProperty.Register("ImageSourceLarge", typeof(ImageSource), typeof(ButtonBase));
        public static readonly DependencyProperty ImageSourceSmallProperty = DependencyProperty.Register("ImageSourceSmall", typeof(ImageSource), typeof(ButtonBase));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ButtonBase), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ButtonBase), new PropertyMetadata(OnCommandChanged));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonBase), new PropertyMetadata((d, e) => ((ButtonBase)d).UpdateCanExecute()));
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(ButtonBase));
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(EventHandler<ExecuteRoutedEventArgs>), typeof(ButtonBase));

        /// <summary>
        /// This template draws only the small image, the label, the content and the arrow in one
        /// row, so ImageSourceLarge is stored but never shown in this stub, unlike the library's
        /// ribbon buttons, which show the large image when they are sized large.
        /// </summary>
        private static readonly ControlTemplate template = Templates.Parse(@"xmlns:r=""clr-namespace:ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;assembly=ActiproSoftware.Wpf"" TargetType=""r:ButtonBase"">
            <Border x:Name=""b"" Background=""Transparent"" BorderBrush=""Transparent"" BorderThickness=""1"" Padding=""3,2"">
                <StackPanel Orientation=""Horizontal"">
                    <Image Source=""{TemplateBinding ImageSourceSmall}"" MaxWidth=""16"" MaxHeight=""16"" Margin=""0,0,3,0"" />
                    <TextBlock Text=""{TemplateBinding Label}"" VerticalAlignment=""Center"" />
                    <ContentPresenter VerticalAlignment=""Center"" />
                    <TextBlock x:Name=""PART_Arrow"" Text="" &#x25BE;"" Visibility=""Collapsed"" VerticalAlignment=""Center"" />
                </StackPanel>
            </Border>
            <ControlTemplate.Triggers>
                <Trigger Property=""IsMouseOver"" Value=""True""><Setter TargetName=""b"" Property=""BorderBrush"" Value=""SteelBlue"" /></Trigger>
                <Trigger Property=""IsChecked"" Value=""True""><Setter TargetName=""b"" Property=""Background"" Value=""LightSteelBlue"" /></Trigger>
                <Trigger Property=""IsEnabled"" Value=""False""><Setter TargetName=""b"" Property=""Opacity"" Value=""0.5"" /></Trigger>
            </ControlTemplate.Triggers>");

        private EventHandler canExecuteChanged;
        private bool canExecute = true;

        protected ButtonBase()
        {
            Template = template;
            Focusable = true;
            Loaded += (s, e) => UpdateCanExecute();
        }

        public event EventHandler<ExecuteRoutedEventArgs> Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public ImageSource ImageSourceLarge
        {
            get { return (ImageSource)GetValue(ImageSourceLargeProperty); }
            set { SetValue(ImageSourceLargeProperty, value); }
        }

        public ImageSource ImageSourceSmall
        {
            get { return (ImageSource)GetValue(ImageSourceSmallProperty); }
            set { SetValue(ImageSourceSmallProperty, value); }
        }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        protected override bool IsEnabledCore
        {
            get { return base.IsEnabledCore && canExecute; }
        }

        /// <summary>
        /// Gets the parameter passed to the command: the set one, or a checkable one.
        /// </summary>
        protected virtual object GetCommandParameter()
        {
            return CommandParameter ?? new CheckableCommandParameter { IsChecked = IsChecked };
        }

        /// <summary>
        /// Raises <see cref="Click"/> and executes the command with <paramref name="parameter"/>.
        /// </summary>
        protected void Execute(object parameter)
        {
            RaiseEvent(new ExecuteRoutedEventArgs(ClickEvent, this));
            if (Command is RoutedCommand routed)
            {
                if (routed.CanExecute(parameter, CommandTarget ?? this))
                    routed.Execute(parameter, CommandTarget ?? this);
            }
            else if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
            UpdateCanExecute();
        }

        protected virtual void OnClick()
        {
            Execute(GetCommandParameter());
        }

        /// <summary>
        /// Asks the command whether it can execute; a checkable parameter that the handler marked
        /// handled gives the checked state. Not before the button is loaded: the window's handlers
        /// read elements that the window's XAML declares after the ribbon.
        /// </summary>
        protected virtual void UpdateCanExecute()
        {
            if (!IsLoaded)
                return;
            object parameter = GetCommandParameter();
            if (Command is RoutedCommand routed)
                canExecute = routed.CanExecute(parameter, CommandTarget ?? this);
            else
                canExecute = Command == null || Command.CanExecute(parameter);
            if (parameter is ICheckableCommandParameter checkable && checkable.Handled)
                IsChecked = checkable.IsChecked;
            CoerceValue(IsEnabledProperty);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (this.IsFromOwnTree(e.OriginalSource)) // not from its popup, which routes here as its logical parent
                e.Handled = CaptureMouse();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!IsMouseCaptured)
                return;
            ReleaseMouseCapture();
            e.Handled = true;
            if (IsMouseOver)
                OnClick();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if ((e.Key == Key.Enter || e.Key == Key.Space) && this.IsFromOwnTree(e.OriginalSource))
            {
                e.Handled = true;
                OnClick();
            }
        }

        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            base.OnToolTipOpening(e);
            if (ToolTip is ScreenTip tip)
            {
                RibbonCommandUIProvider provider = RibbonCommandUIManager.GetUIProvider(Command);
                tip.Header = Label;
                tip.Description = provider?.ScreenTipDescription;
                tip.Footer = provider?.ScreenTipFooter;
            }
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (ButtonBase)d;
            if (e.OldValue is ICommand oldCommand)
                oldCommand.CanExecuteChanged -= button.canExecuteChanged;
            if (e.NewValue is ICommand newCommand)
            {
                button.canExecuteChanged = (s, a) => button.UpdateCanExecute();
                newCommand.CanExecuteChanged += button.canExecuteChanged;
            }
            RibbonCommandUIProvider provider = RibbonCommandUIManager.GetUIProvider(e.NewValue as ICommand);
            if (provider != null)
            {
                button.BindToProvider(LabelProperty, provider);
                button.BindToProvider(ImageSourceLargeProperty, provider);
                button.BindToProvider(ImageSourceSmallProperty, provider);
                if (button.ToolTip == null)
                    button.ToolTip = new ScreenTip();
            }
            button.UpdateCanExecute();
        }

        private void BindToProvider(DependencyProperty property, RibbonCommandUIProvider provider)
        {
            if (ReadLocalValue(property) == DependencyProperty.UnsetValue)
                SetBinding(property, new Binding(property.Name) { Source = provider });
        }
    }
}
