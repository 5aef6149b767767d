using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Plugin.ObneDex.App.Extensions
{
    /// <summary>
    /// Методы расширения объектов
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Возвращает строковое представление объекта в Json формате
        /// </summary>
        /// <param name="source">Объект</param>
        /// <param name="formatting">Шаблон форматирования в Json</param>
        /// <returns></returns>
        public static string ToJson(this object source, Formatting formatting = Formatting.Indented)
        {
            // Ignoring reference loops skips cyclic back-references instead of throwing on them.
            var jsonSerializeOptions = new JsonSerializerSettings
            {
                Formatting = formatting,
                NullValueHandling = NullValueHandling.Include,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                PreserveReferencesHandling = PreserveReferencesHandling.None,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
            if (source != null)
            {
                return JsonConvert.SerializeObject(source, jsonSerializeOptions);
            }
            // A null source gives an empty string, not the JSON literal "null".
            return string.Empty;
        }

        /// <summary>
        /// Возвращает строковое представление объекта в Xml формате
        /// </summary>
        /// <param name="source">Объект</param>
        public static string ToXml<T>(this T source) where T : class
        {
            // The serializer is built for the static type T, not the runtime type of source.
            var serializer = new XmlSerializer(typeof(T));
            using (var stringWriter = new StringWriter())
            {
                serializer.Serialize(stringWriter, source);
                return stringWriter.ToString();
            }
        }
    }
}
