using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Implements serialization to and deserialization from XML and a custom schema.
    /// </summary>
    public static class XMLSerializationHelpers
    {
        /// <summary>
        /// Serializes the given object to XML.
        /// </summary>
        /// <typeparam name="T">The type of said object</typeparam>
        /// <param name="value">The object to serialize</param>
        /// <returns>An XML string representing the given object</returns>
        public static string Serialize<T>(T value)
        {
            // A null value yields null rather than a document; Deserialize turns null or empty
            // input back into default(T), so the two match.
            if (value == null)
                return null;

            var serializer = new XmlSerializer(typeof(T));

            var writerSettings = new XmlWriterSettings();
            writerSettings.Encoding = new UnicodeEncoding(false, false);
            writerSettings.Indent = true;
            writerSettings.NewLineOnAttributes = true;
            writerSettings.OmitXmlDeclaration = false;

            using (StringWriter sw = new StringWriter())
            {
                // The XmlWriter must be disposed before the StringWriter is read, so that its
                // buffered output is flushed into the string.
                using (XmlWriter xw = XmlWriter.Create(sw, writerSettings))
                {
                    serializer.Serialize(xw, value);
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Deseriealizes the given object from an XML string
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize</typeparam>
        /// <param name="xml">The XML string representing the object</param>
        /// <returns>The deserialized object.</returns>
        public static T Deserialize<T>(string xml)
        {
            // Null or empty input gives default(T), which is null for reference types, instead of
            // an XML parse error.
            if (string.IsNullOrEmpty(xml))
                return default(T);

            var serializer = new XmlSerializer(typeof(T));

            XmlReaderSettings settings = new XmlReaderSettings();
            using (StringReader textReader = new StringReader(xml))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                {
                    // A malformed document, or a root element that does not match T, makes the
                    // serializer throw InvalidOperationException.
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
        }
    }
}
