/*
 * Base template selector that unwraps a ValueLineVM to its ValueLine and lets subclasses choose
 * the template. A container that is not a FrameworkElement, or any other item, gets an empty
 * template.
 */
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Reports.Graph;

namespace LORRIRIA.Reports.Graph
{
    public abstract class ValueLineDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;

            if (element != null && item != null && item is ValueLineVM)
            {
                return GetTemplate(element, (item as ValueLineVM).Item);
            }

            return new DataTemplate();
        }

        protected abstract DataTemplate GetTemplate(FrameworkElement element, ValueLine line);
    }
}
