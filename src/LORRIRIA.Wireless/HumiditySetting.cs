using System;
using VelleNix.Units;
using LORRIRIA.Reports;
using LORRIRIA.Wireless;

namespace LORRIRIA.Wireless
{
    /// <summary>
    /// What a humidity logger's channel records.
    /// </summary>
    [Flags]
    public enum HumiditySetting
    {
        None = 0,
        Temperature = 1,
        Humidity = 2,
        DewPoint = 4,
    }
}

namespace LORRIRIA
{
    internal static partial class Extensions
    {
        /// <summary>
        /// What the channel of a dataset view records, as a humidity logger's settings name it.
        /// </summary>
        internal static HumiditySetting GetTypeFlags(this DatasetViewState view)
        {
            switch (view.Channel.SensorUnit.Type)
            {
                case UnitType.Temperature:
                case UnitType.TemperatureC:
                    return HumiditySetting.Temperature;
                case UnitType.Humidity:
                    return HumiditySetting.Humidity;
                case UnitType.DewPoint:
                    return HumiditySetting.DewPoint;
                default:
                    return HumiditySetting.None;
            }
        }
    }
}
