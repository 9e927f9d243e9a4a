using System.Printing;
using System.Text.RegularExpressions;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// A paper size name with its display text.
    /// </summary>
    public struct PageMediaSizeNameDesc
    {
        // The size's name turned into its string's name, in this order (JIS is spelled out after Japan is dropped).
        private static readonly string[][] Prefixes =
        {
            new[] { "^(NorthAmerica|ISO|OtherMetric)", "" }, new[] { @"^PRC(\d+Envelope)", "PeoplesRepublicOfChinaNum$1" },
            new[] { "^PRC", "PeoplesRepublicOfChina" }, new[] { @"^Roll0?(\d+)Inch", "Inch$1WideRoll" }, new[] { "^Japan2", "Two" },
            new[] { "^Japan", "" }, new[] { "^JIS", "JapaneseIndustrialStandard" }, new[] { "Number", "Num" },
            new[] { "^Unknown$", "UnknownPaperSize" }
        };

        private readonly PageMediaSizeName _name;

        private PageMediaSizeNameDesc(PageMediaSizeName name)
        {
            _name = name;
        }

        public static explicit operator PageMediaSizeNameDesc(PageMediaSizeName name)
        {
            return new PageMediaSizeNameDesc(name);
        }

        /// <summary>
        /// The text of the paper size from the printing strings, or the size's own name.
        /// </summary>
        public string GetDescription()
        {
            string key = _name.ToString();
            foreach (var prefix in Prefixes)
                key = Regex.Replace(key, prefix[0], prefix[1]);
            return PrintingRes.ResourceManager.GetString(key) ?? key;
        }
    }
}
