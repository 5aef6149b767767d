namespace Clients.ObneDex.Interfaces
{
    /// <summary>
    /// Настройки плагина ObneDex
    /// </summary>
    public interface IObmenoConfig
    {
    }
}
