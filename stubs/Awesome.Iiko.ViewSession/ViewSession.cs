// Stand-in for Awesome.Iiko.ViewSession (no registry serves it): a session of the plug-in's views on iikoFront's screen.
// The plug-in only starts and ends it, so it holds no more than whether it is started.
namespace Awesome.Iiko.ViewSession
{
    public interface IViewSession { }

    public class ViewSession : IViewSession
    {
        public static bool IsStarted { get; private set; }

        public static void Initialize() => IsStarted = true;

        public static void Shutdown() => IsStarted = false;
    }
}
