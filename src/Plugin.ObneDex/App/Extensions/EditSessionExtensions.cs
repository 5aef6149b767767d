using Resto.Front.Api;
using Resto.Front.Api.Editors;

namespace Plugin.ObneDex.App.Extensions
{
    /// <summary>
    /// Методы расширения <see cref="IEditSession" />
    /// </summary>
    public static class EditSessionExtensions
    {
        /// <summary>
        /// Применение изменений внесенных в <see cref="IEditSession" />
        /// </summary>
        /// <param name="editSession"></param>
        /// <param name="operationService"></param>
        /// <returns></returns>
        public static ISubmittedEntities SubmitChanges(this IEditSession editSession, IOperationService operationService = null)
        {
            // Without a service, the global one is used. Credentials always come from
            // PluginContext, so each submit triggers a fresh PIN authentication.
            return (operationService ?? PluginContext.Operations).SubmitChanges(PluginContext.Credentials, editSession);
        }
    }
}
