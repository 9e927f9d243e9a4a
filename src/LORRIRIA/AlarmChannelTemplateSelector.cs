/*
 * Chooses the data template for each alarm channel item. Enabled Channels with
 * BoardWAlarmSettingsParameter settings get BoardWTemplate, and enabled Channels with other alarm
 * settings get StandardTemplate. Anything else gets an empty template.
 */
using System.Windows;
using System.Windows.Controls;
using VelleNix;
using VelleNix.Channels;

namespace LORRIRIA
{
    public class AlarmChannelTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _boardWTemplate;
        public DataTemplate BoardWTemplate { get { return _boardWTemplate; } set { _boardWTemplate = value; } }

        private DataTemplate _standardTemplate;
        public DataTemplate StandardTemplate { get { return _standardTemplate; } set { _standardTemplate = value; } }

        private static DataTemplate StaticTemplate;

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var channel = item as Channel;
            if (channel != null)
            {
                var currentChannel = channel;
                if (currentChannel.Enabled)
                {
                    // The BoardW check must come first, because such a parameter is also non-null
                    // and would otherwise get StandardTemplate.
                    if (currentChannel.AlarmSettingsConfigParameter is BoardWAlarmSettingsParameter)
                        return BoardWTemplate;

                    if (currentChannel.AlarmSettingsConfigParameter != null)
                        return StandardTemplate;
                }
            }

            // Non-channels, disabled channels and channels without alarm settings share one lazily
            // created empty template, which is static and so common to every selector.
            if (StaticTemplate == null)
                StaticTemplate = new DataTemplate();
            return StaticTemplate;
        }
    }
}
