// Stand-in for the maker's VelleNix device SDK: the alarm settings of a wireless board's channel.
using System;
using VelleNix.Configuration;

namespace VelleNix.Channels
{
    /// <summary>
    /// The alarm settings of a wireless board's channel, kept in the channel's display unit.
    /// </summary>
    [Serializable]
    public class BoardWAlarmSettingsParameter : ConfigParameter
    {
        public BoardWAlarmSettingsParameter()
        {
            UsesDisplayUnit = true;
        }
    }
}
