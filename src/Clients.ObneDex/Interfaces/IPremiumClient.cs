namespace Clients.ObneDex.Interfaces
{
    /// <summary>
    /// Клиент сервиса ObneDex Premium
    /// </summary>
    public interface IPremiumClient
    {
    }
}
