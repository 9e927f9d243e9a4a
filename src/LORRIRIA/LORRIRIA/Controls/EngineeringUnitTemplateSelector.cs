/*
 * Chooses the data template for a device item: an empty template when the item is not a device or
 * lacks engineering units, otherwise the multi-channel or single-channel template.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
   public class EngineeringUnitTemplateSelector : DataTemplateSelector 
   {
      private DataTemplate singleChannelTemplate;
      private DataTemplate multiChannelTemplate;

      public DataTemplate SingleChannelTemplate
      {
         get { return this.singleChannelTemplate; }
         set { this.singleChannelTemplate = value; }
      }

      public DataTemplate MultiChannelTemplate
      {
         get { return this.multiChannelTemplate; }
         set { this.multiChannelTemplate = value; }
      }

      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         VelleNix.Device device = item as VelleNix.Device;
         if (device == null || !device.Features.HasEngineeringUnits)
            return new DataTemplate();

         // Channel-independent units take precedence; a device with engineering units but without
         // that feature gets SingleChannelTemplate, which is null if it was never set.
         if (device.Features.HasChannelIndependentEngineeringUnits)
            return this.MultiChannelTemplate;

         return this.SingleChannelTemplate;
      }
   }
}
