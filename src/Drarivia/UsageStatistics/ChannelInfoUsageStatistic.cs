/*
 * Accumulates a running sum, count, minimum and maximum of a channel value, stored as XML
 * attributes.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.UsageStatistics
{
    [Serializable]
    public class ChannelInfoUsageStatistic
    {
        [XmlAttribute("Value")]
        public double Value { get; set; }

        [XmlAttribute("Number")]
        public int Number { get; set; }

        [XmlAttribute("MaxValue")]
        public double MaxValue { get; set; }


        [XmlAttribute("MinValue")]
        public double MinValue { get; set; }

        public void UpdateValues(double value)
        {
            // The first update seeds both extremes with the value so the initial zeros are never
            // compared. Value is a sum, e.g. updates 5 then 3 give Value 8, Number 2, Min 3, Max
            // 5.
            MaxValue = Number == 0 ? value : Math.Max(MaxValue, value);
            MinValue = Number == 0 ? value : Math.Min(MinValue, value);
            Value += value;
            Number++;
        }
    }
}
