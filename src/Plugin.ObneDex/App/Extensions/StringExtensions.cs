using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Plugin.ObneDex.App.Extensions
{
    /// <summary>
    /// Методы расширения строк
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Возвращает объект из строки в Json формате
        /// </summary>
        /// <param name="source">Строка в Json формате</param>
        /// <typeparam name="T">Тип</typeparam>
        /// <returns></returns>
        public static T FromJson<T>(this string source) where T : class
        {
            // The returned object can be null, depending on the JSON content.
            return JsonConvert.DeserializeObject<T>(source);
        }
        
        /// <summary>
        /// Десериализует объект из строки в Xml формате
        /// </summary>
        /// <param name="value">Строка в Xml формате</param>
        /// <typeparam name="T">Тип</typeparam>
        /// <returns></returns>
        public static T FromXml<T>(this string value)
        {
            // A null value throws from StringReader before deserialization begins.
            using (TextReader reader = new StringReader(value))
            {
                var serializer = new XmlSerializer(typeof(T));
                // With no resolver, external resources referenced by the document are not fetched.
                var xmlReaderSettings = new XmlReaderSettings() { XmlResolver = null };
                var xmlReader = XmlReader.Create(reader, xmlReaderSettings);
                return (T)serializer.Deserialize(xmlReader);
            }
        }
    }
}
