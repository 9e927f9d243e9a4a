// Stand-in for the maker's MTCommon library: general-purpose extension methods.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace MTCommon.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// A full copy of a serializable object graph.
        /// </summary>
        public static T DeepCopy<T>(this T source)
        {
            if (source == null)
                return default(T);
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        public static bool IsClassOrSubclassOf(this Type type, Type baseType)
        {
            return type == baseType || type.IsSubclassOf(baseType);
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the value's <see cref="DescriptionAttribute"/>, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            string name = value.ToString();
            var field = value.GetType().GetField(name);
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute?.Description ?? name;
        }

        /// <summary>
        /// The flags of <paramref name="value"/> with <paramref name="flag"/> set.
        /// </summary>
        public static T Add<T>(this T value, T flag) where T : struct, Enum
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToUInt64(value) | Convert.ToUInt64(flag));
        }

        /// <summary>
        /// The flags of <paramref name="value"/> with <paramref name="flag"/> cleared.
        /// </summary>
        public static T Remove<T>(this T value, T flag) where T : struct, Enum
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToUInt64(value) & ~Convert.ToUInt64(flag));
        }
    }

    public static class CollectionExtensions
    {
        public static void AddMany<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }

        public static void AddMany<T>(this ICollection<T> collection, params T[] items)
        {
            AddMany(collection, (IEnumerable<T>)items);
        }

        /// <summary>
        /// The items whose key has not been seen before, in order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            return source.Where(item => seen.Add(keySelector(item)));
        }
    }

    public static class ByteArrayExtensions
    {
        public static bool ByteArraySequenceEqual(this byte[] first, byte[] second)
        {
            if (first == null || second == null)
                return first == second;
            return first.SequenceEqual(second);
        }

        /// <summary>
        /// The bytes read as UTF-8 text.
        /// </summary>
        public static string GetString(this byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// The bytes in hexadecimal, 16 to a line.
        /// </summary>
        public static string ToDebugString16W(this byte[] bytes)
        {
            if (bytes == null)
                return string.Empty;
            var text = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i > 0)
                    text.Append(i % 16 == 0 ? Environment.NewLine : " ");
                text.Append(bytes[i].ToString("X2"));
            }
            return text.ToString();
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Removes the characters that XML 1.0 does not allow.
        /// </summary>
        public static string RemoveInvalidXMLChars(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
                {
                    result.Append(c).Append(text[++i]);
                }
                else if (c == '\t' || c == '\n' || c == '\r' || (c >= 0x20 && c <= 0xD7FF) || (c >= 0xE000 && c <= 0xFFFD))
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// White space, including the zero-width and byte-order-mark characters.
        /// </summary>
        public static bool IsWhiteSpaceExtended(this char c)
        {
            return char.IsWhiteSpace(c) || c == '\u200B' || c == '\u200C' || c == '\u200D' || c == '\u2060' || c == '\uFEFF';
        }
    }
}
