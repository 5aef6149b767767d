/*
 * Registers in the Ninject kernel how each plugin service is obtained. Most front API services are
 * resolved afresh on every request by reading the static Resto.Front.Api.PluginContext, while the
 * cache, view session, config and premium client are singletons. The config and client bindings
 * call back into the plugin's own PluginContext, so they resolve through whichever kernel is
 * active, and the client is built from that kernel's config and cache.
 */
using System;
using Ninject.Modules;
using Plugin.ObneDex.App.Helpers;
using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Awesome.Iiko.ViewSession;
using Clients.ObneDex.Clients;
using Clients.ObneDex.Interfaces;
using Clients.ObneDex.Models;
using LazyCache;


namespace Plugin.ObneDex.App.DependencyInjection.Modules
{
    /// <summary>
    /// Предоставляет пространство имен для реализации класса PluginContext
    /// </summary>
    public class PluginContextModule : NinjectModule
    {
        /// <inheritdoc/>
        public override void Load()
        {
            // There is one cache instance per kernel, and the config binding below stores its
            // value in it.
            Bind<IAppCache>().ToMethod(context => new CachingService()).InSingletonScope();
            
            Bind<ILog>().ToMethod(context => Resto.Front.Api.PluginContext.Log);
            // No scope is given, so every resolution of credentials performs a fresh PIN
            // authentication.
            Bind<ICredentials>().ToMethod(context => Resto.Front.Api.PluginContext.Operations.AuthenticateByPin("PIN_PLACEHOLDER"));
            Bind<IServiceProvider>().ToMethod(context => Resto.Front.Api.PluginContext.Services);
            Bind<IOperationService>().ToMethod(context => Resto.Front.Api.PluginContext.Operations);
            Bind<INotificationService>().ToMethod(context => Resto.Front.Api.PluginContext.Notifications);
            Bind<IPluginIntegrationService>().ToMethod(context => Resto.Front.Api.PluginContext.Integration);
            Kernel.Bind<IViewSession>()
                .ToMethod(context => new ViewSession()).InSingletonScope();
            
            ObmenoClientsLoad();
        }
        
        private void ObmenoClientsLoad()
        {
            // Singleton scope keeps the first resolved config for the kernel's lifetime, so the
            // one-minute cache expiry only affects other readers of the same cache key.
            Kernel.Bind<IObmenoConfig>()
                .ToMethod(context => PluginContext.AppCache.GetOrAdd(
                    "ObmenoConfig",
                    ObmenoConfigHelper.Load,
                    DateTimeOffset.Now.AddMinutes(1))
                ).InSingletonScope();
            Kernel.Bind<IPremiumClient>()
                .ToMethod(context => new PremiumClient(
                    PluginContext.ObmenoConfig,
                    PluginContext.AppCache)
                ).InSingletonScope();
        }
    }
}
