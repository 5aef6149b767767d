using System;
using LazyCache;
using Ninject;
using Plugin.ObneDex.App.DependencyInjection.Modules;
using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Awesome.Iiko.ViewSession;
using Clients.ObneDex.Interfaces;
using Ninject.Modules;

namespace Plugin.ObneDex
{
    /// <summary>
    /// Глобальный контекст плагина с реализацией доступа к стандартными классам iiko Front API
    /// </summary>
    public static class PluginContext
    {
        /// <summary>
        /// Ядро Ninject
        /// </summary>
        public static IKernel Kernel => Controller.Kernel;

        /// <summary>
        /// Логгер iiko
        /// </summary>
        public static ILog IikoLogger => Kernel.Get<ILog>();

        /// <summary>
        /// Класс кеширования
        /// </summary>
        public static IAppCache AppCache => Kernel.Get<IAppCache>();

        /// <summary>
        /// Данные для авторизации iiko
        /// </summary>
        public static ICredentials Credentials => Kernel.Get<ICredentials>();

        /// <summary>
        /// Each property resolves from the current kernel on every access. After ResetModule or
        /// SetModule, callers get instances from the new kernel, and singletons such as the cache
        /// and config are created again.
        /// </summary>
        public static IServiceProvider Services => Kernel.Get<IServiceProvider>();

        /// <summary>
        /// iiko сервис лицензий
        /// </summary>
        public static ILicensingService Licensing => Kernel.Get<ILicensingService>();

        /// <summary>
        /// iiko сервис операций
        /// </summary>
        public static IOperationService Operations => Kernel.Get<IOperationService>();

        /// <summary>
        /// iiko сервис уведомлений
        /// </summary>
        public static INotificationService Notifications => Kernel.Get<INotificationService>();

        /// <summary>
        /// iiko сервис плагинов
        /// </summary>
        public static IPluginIntegrationService Integration => Kernel.Get<IPluginIntegrationService>();

        public static IViewSession ViewSession => Kernel.Get<IViewSession>();
        
        public static IPremiumClient PremiumClient => Kernel.Get<IPremiumClient>();

        /// <summary>
        /// This is the singleton loaded on first resolve; file changes made afterwards are not seen
        /// until the kernel is replaced.
        /// </summary>
        public static IObmenoConfig ObmenoConfig => Kernel.Get<IObmenoConfig>();

        /// <summary>
        /// Контроллер DI NinjectController
        /// </summary>
        private static readonly NinjectController Controller = new NinjectController(new PluginContextModule());

        /// <summary>
        /// Сбросьть DI NinjectController
        /// </summary>
        public static void ResetModule()
        {
            // This builds a new kernel from the startup module, dropping any module set through
            // SetModule.
            Controller.ResetModule();
        }

        /// <summary>
        /// This swaps all bindings for the given module. Every PluginContext property then resolves
        /// from it, and unbound services fail to resolve.
        /// </summary>
        public static void SetModule(NinjectModule module)
        {
            Controller.SetModule(module);
        }

        /// <summary>
        /// Обёртка для вызова статического конструктора класса
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
