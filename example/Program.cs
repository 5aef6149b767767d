// The host's part, played as iikoFront plays it: set up the front, load the plug-in, then unload it.
using System;
using System.IO;
using Resto.Front.Api.Host;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var configs = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obnedex-example-configs")).FullName;
            // The front must be installed into PluginContext before the plug-in is created,
            // because the plug-in's constructor reads the terminal and restaurant from it.
            new InMemoryFront(Guid.Parse("6f1c2a52-3d5e-4b7a-9c1d-2e8f4a6b0c11"), "Cash desk 1", "Cafe on the Square", "D-042", configs).Install();

            Console.WriteLine("iikoFront loads the plug-in:");
            var plugin = new Plugin.EntryPoint();
            Console.WriteLine("iikoFront unloads the plug-in:");
            plugin.Dispose();
        }
    }
}
