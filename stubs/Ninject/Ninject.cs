// Stand-in for Ninject (no registry serves it): the kernel, module and binding calls that the plug-in makes,
// handing resolution on to Microsoft.Extensions.DependencyInjection. A ToMethod factory runs on every request,
// InSingletonScope once per kernel; asking for a type that nothing binds fails.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Ninject.Modules;

namespace Ninject
{
    public interface IKernel
    {
        BindingSyntax<T> Bind<T>();
        T Get<T>();
    }

    public class StandardKernel : IKernel
    {
        // Bindings are kept under this key: the provider answers IServiceProvider itself where the key is absent.
        private static readonly object Key = typeof(StandardKernel);
        private readonly List<IBinding> bindings = new List<IBinding>();
        private readonly Lazy<ServiceProvider> provider;

        public StandardKernel(params NinjectModule[] modules)
        {
            provider = new Lazy<ServiceProvider>(Build);
            foreach (var module in modules)
            {
                module.Kernel = this;
                module.Load();
            }
        }

        public BindingSyntax<T> Bind<T>()
        {
            var binding = new BindingSyntax<T>();
            bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// Ninject self-binds concrete classes and honours later bindings. This stub fails for any
        /// unbound type and ignores Bind calls made after the first Get.
        /// </summary>
        public T Get<T>() => provider.Value.GetRequiredKeyedService<T>(Key);

        private ServiceProvider Build()
        {
            IServiceCollection services = new ServiceCollection();
            foreach (var binding in bindings)
                services.Add(new ServiceDescriptor(binding.Service, Key, (_, __) => binding.Create(this),
                    binding.Singleton ? ServiceLifetime.Singleton : ServiceLifetime.Transient));
            return services.BuildServiceProvider();
        }
    }

    public interface IBinding
    {
        Type Service { get; }
        bool Singleton { get; }
        object Create(IKernel kernel);
    }

    public class BindingSyntax<T> : IBinding
    {
        private Func<IKernel, T> method;

        public Type Service => typeof(T);

        public bool Singleton { get; private set; }

        public BindingSyntax<T> ToMethod(Func<IKernel, T> method)
        {
            this.method = method;
            return this;
        }

        public void InSingletonScope() => Singleton = true;

        public object Create(IKernel kernel) => method(kernel);
    }
}

namespace Ninject.Modules
{
    public abstract class NinjectModule : IDisposable
    {
        public IKernel Kernel { get; set; }

        public abstract void Load();

        public BindingSyntax<T> Bind<T>() => Kernel.Bind<T>();

        public void Dispose() => Kernel = null;
    }
}
