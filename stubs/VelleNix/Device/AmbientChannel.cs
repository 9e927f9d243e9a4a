// Stand-in for the maker's VelleNix device SDK: the cold-junction (ambient) channel of a thermocouple channel.
using VelleNix.Units;

namespace VelleNix
{
    public partial class Device
    {
        /// <summary>
        /// The channel measuring the ambient temperature that a thermocouple channel is compensated with, or that a
        /// humidity channel's readings are converted with (absolute humidity and dew point need the air temperature);
        /// the channel itself when it is neither or the logger measures no such temperature.
        /// </summary>
        public int GetAmbientChannelIndex(int channel)
        {
            bool humidity = Channels[channel].SensorUnit.Family == UnitType.Humidity;
            if (!Channels[channel].HasThermocouple && !humidity)
                return channel;
            for (int i = 0; i < Channels.Count; i++)
                if (i != channel && !Channels[i].HasThermocouple && (humidity ? Channels[i].SensorUnit.Family == UnitType.Temperature : Channels[i].SensorUnit is VoltageTC))
                    return i;
            return channel;
        }
    }
}
