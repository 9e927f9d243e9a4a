/*
 * Picks the editing template for fixed-value and mean kinetic temperature lines by resource key.
 * Other line types get an empty template, so this selector covers the two types the channel-list
 * selector leaves out.
 */
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Reports.Graph;

namespace LORRIRIA.Reports.Graph
{
    public sealed class ValueLineCustomDataTemplateSelector : ValueLineDataTemplateSelector
    {
        protected override DataTemplate GetTemplate(FrameworkElement element, ValueLine line)
        {
            if (line is FixedValueLine)
            {
                return element.FindResource("FixedValueSelect") as DataTemplate;
            }
            else if (line is MeanKineticTemperatureValueLine)
            {
                return element.FindResource("MktSelect") as DataTemplate;
            }
            else
            {
                return new DataTemplate();
            }
        }
    }
}
