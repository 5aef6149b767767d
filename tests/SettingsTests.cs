/*
 * Checks how the plug-in's config is found. A config in the front's configs folder is read as it
 * stands. Without it, the base config beside the plug-in's assembly is read and saved there, and
 * with neither file the default is saved. The result is cached under ObmenoConfig, so later reads
 * return the same instance.
 */
using System.IO;
using Clients.ObneDex.Models;
using Plugin.ObneDex;
using Xunit;

namespace Tests
{
    public class SettingsTests : HostTest
    {
        /// <summary>
        /// The file sits beside the plug-in's assembly and the third test moves it away for a
        /// while; running tests one at a time keeps other tests from missing it.
        /// </summary>
        private static readonly string BaseConfig = Path.Combine(Path.GetDirectoryName(typeof(PluginContext).Assembly.Location), "base.obnedex_config.xml");

        private string SavedConfig => Path.Combine(Configs, "obmeno_config.xml");

        public SettingsTests()
        {
            // The cache keeps its items for all kernels of the process: the last test's config goes first.
            PluginContext.AppCache.Remove("ObmenoConfig");
        }

        [Fact]
        public void Base_config_beside_the_plugin_is_read_saved_into_configs_and_cached()
        {
            var config = PluginContext.ObmenoConfig;

            Assert.IsType<ObmenoConfig>(config);
            Assert.NotSame(ObmenoConfig.Default, config);
            Assert.True(File.Exists(SavedConfig));
            // A second read returns the same instance from the cache.
            Assert.Same(config, PluginContext.ObmenoConfig);
        }

        [Fact]
        public void Config_in_the_configs_folder_is_read_and_left_as_it_is()
        {
            File.WriteAllText(SavedConfig, "<ObmenoConfig></ObmenoConfig>");

            Assert.NotSame(ObmenoConfig.Default, PluginContext.ObmenoConfig);
            // The file keeps its own text, so it was read but not rewritten.
            Assert.Equal("<ObmenoConfig></ObmenoConfig>", File.ReadAllText(SavedConfig));
        }

        [Fact]
        public void Without_both_files_the_default_is_saved()
        {
            File.Move(BaseConfig, BaseConfig + ".away");
            try
            {
                Assert.Same(ObmenoConfig.Default, PluginContext.ObmenoConfig);
                Assert.True(File.Exists(SavedConfig));
            }
            finally
            {
                // Put back even when an assertion fails, as later tests need the base config.
                File.Move(BaseConfig + ".away", BaseConfig);
            }
        }
    }
}
