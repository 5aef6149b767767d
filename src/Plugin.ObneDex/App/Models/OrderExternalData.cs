using Newtonsoft.Json;

namespace Plugin.ObneDex.App.Models
{
    /// <summary>
    /// Десериализованные externaldata заказа
    /// </summary>
    public class OrderExternalData<T>
    {
        /// <summary>
        /// Данные, которые хранятся в заказе
        /// </summary>
        [JsonProperty("data")]
        public T Data { get; set; }
    }
}
