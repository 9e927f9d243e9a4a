using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace LORRIRIA
{
    internal static partial class Extensions
    {
        internal static bool Contains(this string text, string value, StringComparison comparison)
        {
            return text.IndexOf(value, comparison) >= 0;
        }

        internal static string FormatString(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Whether two comma-separated files start with the same header, in the culture's list separator.
        /// </summary>
        internal static bool DoesFileFormatMatchExported(this string exportedFile, string otherFile, CultureInfo culture)
        {
            if (!File.Exists(exportedFile) || !File.Exists(otherFile))
                return false;
            string separator = culture.TextInfo.ListSeparator;
            string[] a = File.ReadLines(exportedFile, culture.ToEncoding()).FirstOrDefault()?.Split(new[] { separator }, StringSplitOptions.None);
            string[] b = File.ReadLines(otherFile, culture.ToEncoding()).FirstOrDefault()?.Split(new[] { separator }, StringSplitOptions.None);
            return a != null && b != null && a.Select(h => h.Trim()).SequenceEqual(b.Select(h => h.Trim()));
        }

        /// <summary>
        /// Copies a stream into this one, which is then read from its start.
        /// </summary>
        internal static void CopyStreamToStream(this Stream target, Stream source)
        {
            source.CopyTo(target);
            target.Position = 0;
        }

        /// <summary>
        /// The ANSI code page of the culture, as text files written in it use.
        /// </summary>
        internal static Encoding ToEncoding(this CultureInfo culture)
        {
            return Encoding.GetEncoding(culture.TextInfo.ANSICodePage);
        }
    }
}
