using System.Printing;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// A paper size name with its display text.
    /// </summary>
    public struct PageMediaSizeNameDesc
    {
        private static readonly string[][] Prefixes =
        {
            new[] { "NorthAmerica", "" }, new[] { "ISO", "" }, new[] { "JIS", "JapaneseIndustrialStandard" },
            new[] { "PRC", "PeoplesRepublicOfChina" }, new[] { "Japan", "" }, new[] { "Number", "Num" }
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
                key = key.Replace(prefix[0], prefix[1]);
            return PrintingRes.ResourceManager.GetString(key) ?? key;
        }
    }
}
