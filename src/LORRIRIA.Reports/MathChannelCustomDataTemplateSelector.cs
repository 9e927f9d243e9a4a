/*
 * Sterilization single math channels get the "DataTemplateSterilizationSingle" resource, found
 * from the container element; any other item, or a container that is not a FrameworkElement, gets
 * an empty DataTemplate.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports.DSViewStates
{
    public class MathChannelCustomDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            if (element != null && item != null && item is SterilizationSingleMathChannel)
            {
                DataTemplate template = element.FindResource("DataTemplateSterilizationSingle") as DataTemplate;
                return template;
            }
            else return new DataTemplate();
        }
    }
}
