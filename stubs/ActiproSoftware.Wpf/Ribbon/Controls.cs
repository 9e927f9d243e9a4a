// Stand-in for ActiproSoftware's WPF ribbon: the ribbon window, the ribbon with its tabs and groups,
// buttons, popup and split buttons, galleries and screen tips.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon.UI;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>
    /// A window that hosts a ribbon.
    /// </summary>
    public class RibbonWindow : Window
    {
    }

    /// <summary>
    /// The ribbon: a tab control of <see cref="Tab"/>s.
    /// </summary>
    public class Ribbon : TabControl
    {
        public Tab SelectedTab
        {
            get { return SelectedItem as Tab; }
            set { SelectedItem = value; }
        }

        /// <summary>
        /// Has the controls ask their commands again whether they can execute.
        /// </summary>
        public void Refresh()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// Arguments of a ribbon control's Click event.
    /// </summary>
    public class ExecuteRoutedEventArgs : RoutedEventArgs
    {
        public ExecuteRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }

    /// <summary>
    /// A ribbon tab: its <see cref="Label"/> is the header, its items are groups laid side by side.
    /// </summary>
    [ContentProperty("Items")]
    public class Tab : TabItem
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(Tab), new PropertyMetadata((d, e) => ((Tab)d).Header = e.NewValue));
        private readonly StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };

        public Tab()
        {
            Content = new ScrollViewer { Content = panel, Focusable = false, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Disabled }; // groups past a narrow window's edge stay reachable
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public UIElementCollection Items
        {
            get { return panel.Children; }
        }
    }

    /// <summary>
    /// A group of ribbon controls in a tab, titled with its <see cref="Label"/>.
    /// </summary>
    [ContentProperty("Items")]
    public class Group : GroupBox
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(Group), new PropertyMetadata((d, e) => ((Group)d).Header = e.NewValue));
        private readonly WrapPanel panel = new WrapPanel { Orientation = Orientation.Vertical, MaxHeight = 72 };

        public Group()
        {
            Content = panel;
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public UIElementCollection Items
        {
            get { return panel.Children; }
        }
    }

    public class Button : Primitives.ButtonBase
    {
    }

    /// <summary>
    /// A button that checks and unchecks itself when clicked.
    /// </summary>
    public class ToggleButton : Button
    {
        protected override void OnClick()
        {
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }

    /// <summary>
    /// A button that opens a popup showing its <see cref="PopupContent"/>; a click inside the popup closes it.
    /// </summary>
    [ContentProperty("PopupContent")]
    public class PopupButton : Primitives.ButtonBase
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupButton), new PropertyMetadata((d, e) => ((PopupButton)d).presenter.Content = e.NewValue));
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((PopupButton)d).popup.IsOpen = (bool)e.NewValue));
        private readonly ContentPresenter presenter = new ContentPresenter();
        private readonly Popup popup;

        public PopupButton()
        {
            popup = new Popup { PlacementTarget = this, Placement = PlacementMode.Bottom, StaysOpen = false };
            popup.Child = new Border { Child = presenter, Background = SystemColors.MenuBrush, BorderBrush = SystemColors.ActiveBorderBrush, BorderThickness = new Thickness(1) };
            popup.Closed += (s, e) => IsPopupOpen = false;
            AddLogicalChild(popup);
            AddHandler(ClickEvent, new EventHandler<ExecuteRoutedEventArgs>((s, e) =>
            {
                if (e.OriginalSource != this)
                    IsPopupOpen = false;
            }));
            AddHandler(MenuItem.ClickEvent, new RoutedEventHandler((s, e) => IsPopupOpen = false));
        }

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        protected FrameworkElement Arrow { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Arrow = GetTemplateChild("PART_Arrow") as FrameworkElement;
            if (Arrow != null)
                Arrow.Visibility = Visibility.Visible;
        }

        protected override void OnClick()
        {
            IsPopupOpen = !IsPopupOpen;
        }
    }

    /// <summary>
    /// A button that executes its command, with an arrow that opens its popup.
    /// </summary>
    public class SplitButton : PopupButton
    {
        protected override void OnClick()
        {
            if (Arrow != null && Arrow.IsMouseOver)
                base.OnClick();
            else
                Execute(GetCommandParameter());
        }
    }

    /// <summary>
    /// A gallery of items: pointing at an item previews it, leaving restores, and choosing one
    /// applies it, each through the command with a value parameter (a brush one for brushes).
    /// </summary>
    public class Gallery : ListBox
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(Gallery));
        private object previewItem;

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        private void Execute(ValueCommandParameterAction action, object item)
        {
            object parameter;
            if (item is Brush || Items.OfType<Brush>().Any())
                parameter = new BrushValueCommandParameter { Action = action, Value = item as Brush, PreviewValue = item as Brush };
            else
                parameter = new ValueCommandParameter<object> { Action = action, Value = item, PreviewValue = item };
            if (Command is RoutedCommand routed)
            {
                if (routed.CanExecute(parameter, this))
                    routed.Execute(parameter, this);
            }
            else if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            var container = ContainerFromElement(this, e.OriginalSource as DependencyObject);
            object item = container == null ? null : ItemContainerGenerator.ItemFromContainer(container);
            if (item != null && item != previewItem)
            {
                previewItem = item;
                Execute(ValueCommandParameterAction.Preview, item);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (previewItem != null)
            {
                previewItem = null;
                Execute(ValueCommandParameterAction.Restore, null);
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null)
            {
                previewItem = null;
                Execute(ValueCommandParameterAction.Apply, SelectedItem);
                RaiseEvent(new ExecuteRoutedEventArgs(Primitives.ButtonBase.ClickEvent, this));
                if (Command != null)
                    SelectedItem = null; // a command gallery applies each pick, the same one again too
            }
        }
    }

    /// <summary>
    /// A tool tip with a header, a description, a footer and a help location.
    /// </summary>
    public class ScreenTip : ToolTip
    {
        public object Header { get; set; }

        public object Description { get; set; }

        public object Footer { get; set; }

        public Uri HelpUri { get; set; }

        protected override void OnOpened(RoutedEventArgs e)
        {
            var panel = new StackPanel { MaxWidth = 300 };
            panel.Children.Add(new TextBlock { Text = Header as string, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = Description as string, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new TextBlock { Text = Footer as string, FontStyle = FontStyles.Italic, TextWrapping = TextWrapping.Wrap });
            Content = panel;
            ScreenTipService.CurrentScreenTip = this;
            base.OnOpened(e);
        }

        protected override void OnClosed(RoutedEventArgs e)
        {
            if (ScreenTipService.CurrentScreenTip == this)
                ScreenTipService.CurrentScreenTip = null;
            base.OnClosed(e);
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.UI
{
    /// <summary>
    /// Keeps the screen tip that is open.
    /// </summary>
    public static class ScreenTipService
    {
        public static ScreenTip CurrentScreenTip { get; internal set; }
    }
}
