using System;
using Ninject;
using Ninject.Modules;

namespace Plugin.ObneDex.App.DependencyInjection.Modules
{
    /// <summary>
    /// Контроллер для DI Ninjec
    /// </summary>
    public class NinjectController : IDisposable
    {
        /// <summary>
        /// Kept only for ResetModule; SetModule does not change it, so a reset always returns to
        /// the module passed to the constructor.
        /// </summary>
        private readonly NinjectModule Module;

        /// <summary>
        /// Класс Ядро Ninjec для внедрения зависимостей
        /// </summary>
        public IKernel Kernel { get; private set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса для указанного модуля ядра
        /// </summary>
        /// <param name="modul">Модуль, который содержит привязки компонентов для работы плагина</param>
        public NinjectController(NinjectModule modul)
        {
            Module = modul;
            // The kernel is built here, so the module's Load runs while the controller is being
            // constructed.
            ResetModule();
        }

        /// <summary>
        /// Создает новое ядро Ninjec работы плагина
        /// </summary>
        public void ResetModule()
        {
            Kernel = new StandardKernel(Module);
        }

        /// <summary>
        /// Замена текущего ядра на указанное
        /// </summary>
        /// <param name="ninjectModule">Модуль, который содержит привязки компонентов для работы плагина</param>
        public void SetModule(NinjectModule ninjectModule)
        {
            // Replaces the kernel but leaves Module as it was, so a later ResetModule brings back
            // the original bindings.
            Kernel = new StandardKernel(ninjectModule);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is skipped; the finalizer path calls
            // Dispose(false), which releases nothing.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Module?.Dispose();
            }
        }

        /// <summary>
        /// Освобождает все ресурсы, используемые текущим экземпляром класса <see cref="NinjectController"/>.
        /// </summary>
        ~NinjectController()
        {
            Dispose(false);
        }
    }
}
