using System;
using VelleNix.Units;
using LORRIRIA.Reports;
using LORRIRIA.Wireless;

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// What channels record, one flag for each unit type: a humidity logger's channels record temperature, humidity or dew point.
    /// </summary>
    [Flags]
    public enum HumiditySetting : long
    {
        None = 0,
        Temperature = 1L << (int)UnitType.Temperature,
        Humidity = 1L << (int)UnitType.Humidity,
        DewPoint = 1L << (int)UnitType.DewPoint,
    }
}

namespace LORRIRIA
{
    internal static partial class Extensions
    {
        /// <summary>
        /// What the channel of a dataset view records.
        /// </summary>
        internal static HumiditySetting GetTypeFlags(this DatasetViewState view)
        {
            var type = view.Channel.SensorUnit.Type;
            return (HumiditySetting)(1L << (int)(type == UnitType.TemperatureC ? UnitType.Temperature : type));
        }
    }
}
