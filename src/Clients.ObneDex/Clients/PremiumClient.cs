using Clients.ObneDex.Interfaces;
using LazyCache;

namespace Clients.ObneDex.Clients
{
    /// <summary>
    /// Клиент сервиса ObneDex Premium
    /// </summary>
    public class PremiumClient : IPremiumClient
    {
        private readonly IObmenoConfig config;

        private readonly IAppCache appCache;

        /// <summary>
        /// Инициализирует новый экземпляр клиента с указанными настройками и кешем
        /// </summary>
        /// <param name="config">Настройки плагина</param>
        /// <param name="appCache">Класс кеширования</param>
        public PremiumClient(IObmenoConfig config, IAppCache appCache)
        {
            // Both dependencies are stored exactly as given. Nothing here checks them for null.
            this.config = config;
            this.appCache = appCache;
        }
    }
}
