// Stand-in for the maker's VelleNix device SDK: the cold-junction (ambient) channel of a thermocouple channel.
using VelleNix.Units;

namespace VelleNix
{
    public partial class Device
    {
        /// <summary>
        /// The channel measuring the ambient temperature that a thermocouple channel is compensated with;
        /// the channel itself when it has no thermocouple or the logger measures no ambient temperature.
        /// </summary>
        public int GetAmbientChannelIndex(int channel)
        {
            if (!Channels[channel].HasThermocouple)
                return channel;
            for (int i = 0; i < Channels.Count; i++)
                if (i != channel && !Channels[i].HasThermocouple && Channels[i].SensorUnit is ITemp)
                    return i;
            return channel;
        }
    }
}
