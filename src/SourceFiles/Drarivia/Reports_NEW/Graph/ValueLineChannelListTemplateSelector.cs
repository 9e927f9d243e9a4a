/*
 * Picks the channel-selection template for value lines calculated from one channel or from
 * several, found by resource key from the element. Every other line type gets an empty template.
 */
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Reports.Graph;

namespace LORRIRIA.Reports.Graph
{
    public sealed class ValueLineChannelListTemplateSelector : ValueLineDataTemplateSelector
    {
        protected override DataTemplate GetTemplate(FrameworkElement element, ValueLine line)
        {
            if (line is SingleChannelCalculatedValueLine)
            {
                return element.FindResource("SingleChannelSelect") as DataTemplate;
            }
            else if (line is MultiChannelCalculatedValueLine)
            {
                return element.FindResource("MultiChannelSelect") as DataTemplate;
            }
            else
            {
                return new DataTemplate();
            }
        }
    }
}
