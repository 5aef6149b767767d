/*
 * Checks what the plug-in's context hands out: the front's services, credentials and a premium
 * client, and a cache made once per kernel. Setting a module replaces the kernel with one built
 * from that module alone, and resetting builds a fresh default one.
 */
using System;
using Clients.ObneDex.Clients;
using LazyCache;
using Ninject.Modules;
using Plugin.ObneDex;
using Xunit;

namespace Tests
{
    public class PluginContextTests : HostTest
    {
        [Fact]
        public void Hands_out_the_host_services_and_the_premium_client()
        {
            Assert.Same(Front, PluginContext.Operations);
            Assert.Same(Front, PluginContext.Services);
            Assert.Same(Front, PluginContext.Notifications);
            Assert.Same(Front, PluginContext.Integration);
            // The front serves as the log as well, since it implements ILog.
            Assert.Same(Front, PluginContext.IikoLogger);
            Assert.NotNull(PluginContext.Credentials);
            Assert.IsType<PremiumClient>(PluginContext.PremiumClient);
        }

        [Fact]
        public void Cache_is_one_per_kernel_and_modules_swap_the_kernel()
        {
            var cache = PluginContext.AppCache;
            Assert.Same(cache, PluginContext.AppCache);

            var module = new CacheModule();
            PluginContext.SetModule(module);
            Assert.Same(module.Cache, PluginContext.AppCache);
            // The module's kernel binds only IAppCache, so asking it for the operation service
            // throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => PluginContext.Operations);

            PluginContext.ResetModule();
            // A fresh kernel means a fresh singleton cache, so the first instance is not handed
            // out again.
            Assert.NotSame(cache, PluginContext.AppCache);
            Assert.Same(Front, PluginContext.Operations);
        }

        private sealed class CacheModule : NinjectModule
        {
            public readonly IAppCache Cache = new CachingService();

            public override void Load()
            {
                // The factory returns the same field on each request, so the cache stays one
                // instance without singleton scope.
                Bind<IAppCache>().ToMethod(context => Cache);
            }
        }
    }
}
