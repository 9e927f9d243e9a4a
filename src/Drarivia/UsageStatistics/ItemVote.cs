using System.Xml.Serialization;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// One tally entry. ItemVoter keeps Name unique across its entries.
    /// </summary>
    public class ItemVote
    {
        /// <summary>
        /// As in FirmwareVersion or the like.
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }
        /// <summary>
        /// Number of times this item was counted.
        /// </summary>
        [XmlAttribute("Count")]
        public int Count { get; set; }
    }
}
