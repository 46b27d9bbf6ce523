/*
 * Converts objects to and from XML with XmlSerializer, either as strings or as files. Reading goes
 * through an XmlReader with DTD processing prohibited and no resolver, so a document containing a
 * DTD fails to load.
 */
using SolmedexLibrary;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace MeltaRa.Models
{
    public static class SerializeHelper
    {
        /// <summary>
        /// A new settings object is built on each access, so no caller shares an instance.
        /// </summary>
        private static XmlReaderSettings SafeReaderSettings => new XmlReaderSettings
        {
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null
        };

        public static string SerializeToString<T>(T data)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, data);
                return writer.ToString();
            }
        }

        public static T DeserializeString<T>(string data)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(data))
            using (var xmlReader = XmlReader.Create(reader, SafeReaderSettings))
            {
                return (T)serializer.Deserialize(xmlReader);
            }
        }

        public static T DeserializeFile<T>(string path)
        {
            var serializer = new XmlSerializer(typeof(T));
            // A missing file throws instead of producing a default object.
            using (var reader = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var xmlReader = XmlReader.Create(reader, SafeReaderSettings))
            {
                return (T)serializer.Deserialize(xmlReader);
            }
        }

        public static string SerializeToFile<T>(T data, string path)
        {
            var serializer = new XmlSerializer(typeof(T));
            // File.Create replaces any existing file. The path is returned unchanged so that
            // callers can pass it on.
            using (var writer = File.Create(path))
            {
                serializer.Serialize(writer, data);
            }
            return path;
        }
    }
}
