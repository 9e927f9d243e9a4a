// Stand-in for the maker's VelleNix device SDK: reading the fields of logger file headers.
using System;
using System.Globalization;
using System.Text;

namespace VelleNix
{
    /// <summary>
    /// The byte order of a field.
    /// </summary>
    public enum Endianness
    {
        Little,
        Big
    }

    public static class ByteFieldExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        /// <summary>The time stored as 64-bit little-endian seconds since 1970, as UTC or as local time.</summary>
        public static DateTime ToFileDateTimeFromLinuxEpoch(this byte[] bytes, int offset, bool isUtc)
        {
            var time = Epoch.AddSeconds(BitConverter.ToInt64(bytes, offset));
            return DateTime.SpecifyKind(time, isUtc ? DateTimeKind.Utc : DateTimeKind.Local);
        }

        /// <summary>The serial number stored as a 32-bit little-endian number.</summary>
        public static string ToOctProSerialNumber(this byte[] bytes, int offset)
        {
            return BitConverter.ToUInt32(bytes, offset).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The version stored as two bytes, major and minor, in the given order.</summary>
        public static Version ToVersion(this byte[] bytes, int offset, Endianness endianness)
        {
            byte major = bytes[endianness == Endianness.Big ? offset : offset + 1];
            byte minor = bytes[endianness == Endianness.Big ? offset + 1 : offset];
            return new Version(major, minor);
        }

        /// <summary>The ASCII text of the field, up to its first zero byte.</summary>
        public static string ToASCIIString(this byte[] bytes, int offset, int length)
        {
            string text = Encoding.ASCII.GetString(bytes, offset, Math.Min(length, bytes.Length - offset));
            int end = text.IndexOf('\0');
            return end < 0 ? text : text.Substring(0, end);
        }

        /// <summary>The double with the decimal digits that the float shows (0.1f gives 0.1, not 0.100000001490116).</summary>
        public static double ToDoubleExact(this float value)
        {
            return double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
    }
}
