using Clients.ObneDex.Interfaces;

namespace Clients.ObneDex.Models
{
    /// <summary>
    /// Настройки плагина ObneDex, которые хранятся в Xml файле
    /// </summary>
    public class ObmenoConfig : IObmenoConfig
    {
        /// <summary>
        /// Настройки по умолчанию
        /// </summary>
        public static ObmenoConfig Default { get; } = new ObmenoConfig();
    }
}
