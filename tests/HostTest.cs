/*
 * Gives each test a fresh in-memory front and a freshly loaded plug-in, with console output
 * captured so tests can assert on what the front logs and shows. The constructor calls Install
 * before the plug-in is created, because Install is what puts the front into PluginContext.
 * Dispose unloads the plug-in, restores the console and deletes the configs folder. Tests run one
 * at a time because the console and the static PluginContext are shared by the whole process.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Resto.Front.Api;
using Resto.Front.Api.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// iikoFront in memory with its own configs folder, into which the plug-in is loaded as iikoFront loads it
    /// </summary>
    public abstract class HostTest : IDisposable
    {
        /// <summary>
        /// One terminal id for the whole process, shared by every test class derived from here.
        /// </summary>
        protected static readonly Guid TerminalId = Guid.NewGuid();
        private readonly TextWriter console = Console.Out;
        protected readonly StringWriter Output = new StringWriter();
        /// <summary>
        /// A new temp folder for each test instance, since xUnit builds a new instance for each
        /// test; Dispose deletes it with its contents.
        /// </summary>
        protected readonly string Configs = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        protected readonly InMemoryFront Front;
        protected readonly Plugin.EntryPoint EntryPoint;
        protected readonly string StartOutput;

        protected HostTest()
        {
            Console.SetOut(Output);
            Front = new InMemoryFront(TerminalId, "Cash desk 1", "Cafe", "D-042", Configs);
            // AuthenticateByPin accepts only PINs added here; any other PIN throws
            // UnauthorizedAccessException.
            Front.AddUser("PIN_PLACEHOLDER");
            Front.Install();
            // Drops a module set by an earlier test, as PluginContextTests does, so the plug-in
            // loads against a kernel that answers with this front.
            Plugin.ObneDex.PluginContext.ResetModule();
            EntryPoint = new Plugin.EntryPoint();
            // Whatever loading printed is kept apart and then cleared, so each test's Output holds
            // only what that test caused.
            StartOutput = Output.ToString();
            Output.GetStringBuilder().Clear();
        }

        public void Dispose()
        {
            EntryPoint.Dispose();
            Console.SetOut(console);
            Directory.Delete(Configs, true);
        }

        /// <summary>
        /// An operation service behind a remote proxy whose connection is lost
        /// </summary>
        protected static IOperationService BrokenOperations => (IOperationService)new BrokenProxy().GetTransparentProxy();

        private sealed class BrokenProxy : RealProxy
        {
            public BrokenProxy() : base(typeof(IOperationService)) { }

            public override IMessage Invoke(IMessage message)
            {
                // Every call through the proxy comes back as this exception, so any method of
                // BrokenOperations throws RemotingException with this message.
                return new ReturnMessage(new RemotingException("The proxy is disconnected."), (IMethodCallMessage)message);
            }
        }
    }
}
