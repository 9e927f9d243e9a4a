using System.Globalization;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>
    /// The settings that report files are read and written with.
    /// </summary>
    public static class MTReportAppSettings
    {
        /// <summary>The culture of exported files: the program's display culture.</summary>
        public static CultureInfo CultureInfo
        {
            get { return LocalizeDictionary.Instance.Culture; }
        }
    }
}
