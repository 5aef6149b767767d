/*
 * Loads the plugin config from obmeno_config.xml in the front's configs directory. If that file is
 * absent, it seeds the file from base.obnedex_config.xml beside the plugin assembly, or from
 * ObmenoConfig.Default when that is also missing. Either way the file is written, so later loads
 * read the configs copy directly.
 */
using System.IO;
using System.Reflection;
using Clients.ObneDex.Models;
using Plugin.ObneDex.App.Extensions;

namespace Plugin.ObneDex.App.Helpers
{
    internal static class ObmenoConfigHelper
    {
        private const string BaseConfigFileName = "base.obnedex_config.xml";
        
        private const string ObmenoConfigFileName = "obmeno_config.xml";

        public static ObmenoConfig Load()
        {
            var path = Path.Combine(PluginContext.Integration.GetConfigsDirectoryPath(), ObmenoConfigFileName);
            var defaultValue = ObmenoConfig.Default;
            if (File.Exists(path))
            {
                // An existing configs file wins outright and is not rewritten.
                return File.ReadAllText(path).FromXml<ObmenoConfig>();
            }

            // The fallback is the base file in the directory of the executing assembly.
            path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), BaseConfigFileName);
            if (File.Exists(path))
            {
                defaultValue = File.ReadAllText(path).FromXml<ObmenoConfig>();
                Save(defaultValue);
                return defaultValue;
            }
            
            // When neither file exists, the built-in default is written out and returned.
            Save(defaultValue);
            return defaultValue;
        }

        public static void Save(ObmenoConfig config)
        {
            var path = Path.Combine(PluginContext.Integration.GetConfigsDirectoryPath(), ObmenoConfigFileName);
            File.WriteAllText(path, config.ToXml());
        }
    }
}
