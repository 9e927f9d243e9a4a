/*
 * Chooses a menu item style for each entry of a graph's context menu, building each style the
 * first time it is needed and keeping it in a static field shared by all selectors. Non-null
 * entries fall back to the command style, whose items bind their children and use this selector
 * again, so submenus are styled alike; line and marker entries add a name header and a one-way
 * check mark on top of it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Styles the items of a graph's context menu: a <see cref="CommandViewModel"/> becomes a menu item
    /// with its submenu, a null entry a separator; a value line's or time marker set's item is named by it
    /// and ticked while it shows.
    /// </summary>
    public class ChartContextMenuItemStyleSelector : StyleSelector
    {
        private static Style _commandStyle;
        private static Style _separatorStyle;
        private static Style _lineStyle;
        private static Style _markersStyle;

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // A null entry becomes a disabled item drawn as a separator, so it cannot be picked.
            if (item == null)
            {
                if (_separatorStyle == null)
                {
                    _separatorStyle = new Style(typeof(MenuItem));
                    _separatorStyle.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(MenuItem)) { VisualTree = new FrameworkElementFactory(typeof(Separator)) }));
                    _separatorStyle.Setters.Add(new Setter(UIElement.IsEnabledProperty, false));
                }
                return _separatorStyle;
            }
            var parameter = (item as CommandViewModel)?.Parameter;
            // An entry that is not a CommandViewModel gives a null parameter and falls to the
            // command style.
            if (parameter is GraphLine)
                return _lineStyle ?? (_lineStyle = ToggleStyle("Parameter.IsUserVisible"));
            if (parameter is TimeMarkerCollection)
                return _markersStyle ?? (_markersStyle = ToggleStyle("Parameter.IsVisible"));
            return CommandStyle();
        }

        private Style ToggleStyle(string visiblePath)
        {
            // Based on the command style, so these items keep its command, parameter and submenu
            // bindings; only the header is replaced by the parameter's name.
            var style = new Style(typeof(MenuItem), CommandStyle());
            style.Setters.Add(new Setter(HeaderedItemsControl.HeaderProperty, new Binding("Parameter.Name")));
            // One-way, so clicking runs the command instead of writing the check state back to the
            // visibility property.
            style.Setters.Add(new Setter(MenuItem.IsCheckedProperty, new Binding(visiblePath) { Mode = BindingMode.OneWay }));
            return style;
        }

        private Style CommandStyle()
        {
            if (_commandStyle == null)
            {
                _commandStyle = new Style(typeof(MenuItem));
                _commandStyle.Setters.Add(new Setter(HeaderedItemsControl.HeaderProperty, new Binding("Name")));
                _commandStyle.Setters.Add(new Setter(MenuItem.CommandProperty, new Binding("Command")));
                _commandStyle.Setters.Add(new Setter(MenuItem.CommandParameterProperty, new Binding("Parameter")));
                _commandStyle.Setters.Add(new Setter(ItemsControl.ItemsSourceProperty, new Binding("ChildCommands")));
                // The selector styles the child items too; as the style is static, the selector
                // that first builds it is the one every later menu uses.
                _commandStyle.Setters.Add(new Setter(ItemsControl.ItemContainerStyleSelectorProperty, this));
            }
            return _commandStyle;
        }
    }
}
